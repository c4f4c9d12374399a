/*
 * Drives the book-scanning mode of the navigation bar: it restores the mode's options from saved
 * settings, reacts when options or the capture mode change, and turns each camera shot into a left
 * and right page or into a single cover page. A capture takes three calls. First BeforeCapture or
 * CoverBeforeCapture queues an empty page model and fills the ServiceModel's paths. Then CaptureM
 * writes the shot to SrcPath, and AfterCapture or CoverAfterCapture pairs the shot with the oldest
 * queued model and wakes a BackgroundWorker. The worker drains a shared static list, finishes each
 * page through the image helpers and marshals page-state updates to the UI thread. All this state
 * lives in static fields shared by every caller, and the pending list is also the lock for the two
 * maps from ServiceModel to page model; InitializedModel must run before the first capture because
 * it creates the worker.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.TempFileView;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public class BookNavigtionViewModelService
    {
        /// <summary>
        /// Shots waiting for the worker, oldest first, each tagged Normal or Cover so
        /// ImageProcessThread_DoWork can choose the routine. This list is also the object that
        /// every lock in this class takes, including the locks guarding waitProcessImage and
        /// waitProcessCover.
        /// </summary>
        private static List<BookWaitPorcessPageModel> waitProcessPath = new List<BookWaitPorcessPageModel>();
        /// <summary>
        /// Pairs a captured two-page ServiceModel with the BookPageModel shown for it. AfterCapture
        /// adds entries and NormalImageProcessFor660 finds them by SrcPath, so each pending shot
        /// needs its own source path. An entry is removed when its processing ends or when
        /// DeleteImageFormWaitProcess drops its shot.
        /// </summary>
        private static Dictionary<ServiceModel, BookPageModel> waitProcessImage = new Dictionary<ServiceModel, BookPageModel>();
        /// <summary>
        /// Same role as waitProcessImage, for cover shots: CoverAfterCapture fills it,
        /// CoverImageProcess looks entries up by SrcPath and removes them in its finally block.
        /// </summary>
        private static Dictionary<ServiceModel, BookSinglePageModel> waitProcessCover = new Dictionary<ServiceModel, BookSinglePageModel>();
        /// <summary>
        /// Page models that BeforeCapture creates before the shot exists. AfterCapture dequeues one
        /// per shot, so the n-th AfterCapture gets the model from the n-th BeforeCapture; the two
        /// calls have to stay in step for pages to match their shots.
        /// </summary>
        private static Queue<BookPageModel> BookPages = new Queue<BookPageModel>();
        /// <summary>
        /// Cover counterpart of BookPages: CoverBeforeCapture enqueues and CoverAfterCapture
        /// dequeues, in the same first-in, first-out order.
        /// </summary>
        private static Queue<BookSinglePageModel> BookSinglePages = new Queue<BookSinglePageModel>();

        /// <summary>
        /// Process Output Format language changed event
        /// </summary>
        /// <param name="obj"></param>
        public static void OutPutLanguageChanged(EventCommandParameter obj)
        {
           // The OCR temp files are deleted on a thread-pool task, so the UI thread is not held
           // while files are removed.
           var t = Task.Factory.StartNew(() =>
            {
                RecogTheadSvc.Instance.DeleteOCRTempFile();
            });
           // ContinueWith with no options runs whether the delete completed or threw, so the
           // cancel-all notice is posted either way.
           t.ContinueWith(o =>
           {
               Application.Current.Dispatcher.BeginInvoke(new Action(() =>
               {
                   // The event reports that all pending voice jobs are cancelled (IsCancelAll),
                   // that none succeeded, and an empty path list. BeginInvoke moves the publish
                   // onto the UI thread, because the continuation itself runs on the thread pool.
                   EventAggregator<TempFileVoiceStateChangedEventArg>.Instance.Publish(null,
                    new TempFileVoiceStateChangedEventArg()
                    {
                        IsSuccess = false,
                        IsVoiceTipCanVisible = false,
                        IsCancelAll = true,
                        Paths = new List<string>()
                    });
               }), null);
           });
        }

        //是否 可以TTS
        public static void TTSCheck( BookNavigationViewModel vm)
        {
            // LanguageIsEnable takes the TTS flag here. A caller that then runs
            // SetLanguageDisable, as OutputFormatChanged does, overwrites it from the output
            // format.
            vm.LanguageIsEnable = vm.NavigationParameter.IsOpenTTS;
            if (vm != null)
            {
                // Listeners get the current IsOpenTTS value on every call, whether or not it just
                // changed.
                EventAggregator<IsOpenTTSChangedEventArg>.Instance.Publish(null,
                            new IsOpenTTSChangedEventArg()
                            {
                                IsOpen = vm.NavigationParameter.IsOpenTTS
                            });
            }
        }


        /// <summary>
        /// Initializing Book Navigation Parameter when loaded
        /// </summary>
        /// <param name="obj"></param>
        public static void Loaded(EventCommandParameter obj)
        {
            try
            {
                // Both settings are read as integers. Key_IsBookModeLoaded is written as "1" below
                // after the first visit; Key_IsShowBookTutorial is only compared with 0 and 1
                // here.
                int isFisrtOpenBookMode = LastSettingHelper.ReadValue<int>("Key_IsBookModeLoaded");
                int loadTutorial = LastSettingHelper.ReadValue<int>("Key_IsShowBookTutorial");
                BookNavigationViewModel bkVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
                // How the tutorial decision works: on the first visit (flag 0) the tutorial is
                // always shown; on later visits it is shown only when loadTutorial is 1. For
                // example, flag 1 with loadTutorial 0 shows nothing, and flag 0 with loadTutorial
                // 0 shows the tutorial and enables NotAutoOpenVideoIsEnabled.
                if (isFisrtOpenBookMode == 0)
                {
                    BookAnimatedTutorialViewModel vm = ViewModelLocator.GetInstance().BookAnimatedTutorial;
                    // On the first visit the tutorial's NotAutoOpenVideoIsEnabled option is true
                    // only while the show-tutorial setting is still 0.
                    vm.NotAutoOpenVideoIsEnabled = loadTutorial == 0 ? true : false;
                    // The flag is written before the dialog is created, so the first visit counts
                    // as done even if the dialog or the light setup below throws into the catch.
                    LastSettingHelper.WriteValue("Key_IsBookModeLoaded", "1");
                        ShowBookAnimated(bkVm);

                    //如果当前设备的需要开启补光，则开启补光，并设置相关UI
                    if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl && !ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsOpenLight)
                    {
                        // This runs only on the first visit, and only for a device that supports
                        // light control while its light is off. The toolbar flag is set on the UI
                        // thread through BeginInvoke.
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            // The flag is cleared first and then given the value from the selected
                            // navigation, so the toolbar ends up mirroring that navigation's
                            // IsOpenLightCrt.
                            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenLightCrt = false;
                            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenLightCrt = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.ToolBarParameter.IsOpenLightCrt;
                        }), null);
                    }
                }
                else
                {
                    // On later visits the tutorial opens by itself only when the saved
                    // show-tutorial setting is exactly 1.
                    if(loadTutorial == 1)
                    {
                        ShowBookAnimated(bkVm);
                    }
                }
            }
            catch(Exception ex)
            {
                // A failure in reading settings, looking up view models or creating the dialog is
                // logged, and Loaded returns normally.
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Show the book tutorial dialog for a limited time
        /// </summary>
        /// <param name="bookVm"></param>
        private static void ShowBookAnimated(BookNavigationViewModel bookVm)
        {
            BookAnimatedTutorialDialog dialog = CreateBookAnimatedWindow();
            // PlayVideo and EnterCommand open the same dialog with ShowDialog; this path calls
            // ShowSpecifyTime with 6 instead.
            dialog.ShowSpecifyTime(6);
        }

        /// <summary>
        /// set the prefix form the user config file
        /// </summary>
        /// <param name="bookVm"></param>
        public static void InitailizedPrefix(BookNavigationViewModel bookVm)
        {
            // A missing or empty saved prefix falls back to "book_". WriteLastSetting stores the
            // prefix under the same Book_Prefix key.
            bookVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Book_Prefix");
            if (string.IsNullOrEmpty(bookVm.NavigationParameter.Prefix))
                bookVm.NavigationParameter.Prefix = "book_";
        }

        /// <summary>
        /// set the model for analysis and initializing the BookNavigation additional infomation
        /// </summary>
        /// <param name="bookVm"></param>
        public static void InitializedModel(BookNavigationViewModel bookVm)
        {
            // Navigation is set to Book before InitModel runs. The fields that follow then set
            // book-specific defaults on the model.
            bookVm.Navigation = NavigationEnum.Book;
            bookVm.InitModel();
            bookVm.IsBook = true;
            // Scan mode is forced to Multiple whatever was saved, and the book crop rectangle is
            // initialized for the vertical book guide.
            bookVm.NavigationParameter.Scan.ScanMode = ScanEnum.Multiple;
            bookVm.VideoParameter.BookVerticalVisibility = Visibility.Visible;
            bookVm.VideoParameter.InitilizationBookCroppingRectSize();
            // Book mode hides the rotate and zoom toolbar buttons and shows the manual
            // book-cropping button instead.
            bookVm.ToolBarParameter.LeftRotateVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.RightRotateVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.ZoomOutVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.ZoomInVisibility = Visibility.Collapsed;
            bookVm.ToolBarParameter.BookManualCropingVisibility = Visibility.Visible;

            // Each call builds a new worker whose DoWork is the drain loop below. AfterCapture and
            // CoverAfterCapture call RunWorkerAsync on it, so this method must run before the
            // first capture completes.
            bookVm.ImageProcessThread = new BackgroundWorker();
            bookVm.ImageProcessThread.DoWork += ImageProcessThread_DoWork;
            bookVm.ImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a capture was queued while the worker was finishing. The start is
            // checked under the list's lock, as in the capture handlers, so it starts only once.
            bookVm.ImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                lock (waitProcessPath)
                {
                    if (waitProcessPath.Count > 0 && !bookVm.ImageProcessThread.IsBusy)
                    {
                        bookVm.IsImageProcess = true;
                        bookVm.ImageProcessThread.RunWorkerAsync();
                    }
                }
            };

            // ExportType is restored from Book_Export, the key that WriteLastSetting writes;
            // BookExport updates the value on each export.
            bookVm.ExportType = LastSettingHelper.ReadValue<ExportType>("Book_Export");
        }

        /// <summary>
        /// set the DragArea Mode (last time) or default (Automatic)
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        public static void InitializedCropping(BookNavigationViewModel bookNavigtionViewModel)
        {
            // The cropping choices come from the software model's book list, and the saved
            // Book_BookMode value selects the current one.
            bookNavigtionViewModel.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForBook);
            bookNavigtionViewModel.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(bookNavigtionViewModel.CroppingOptionModels, "Book_BookMode");//from lastSetting
        }

        /// <summary>
        /// Set the border area visible or not
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            BookNavigationViewModel bookNavigtionViewModel = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Listeners receive the new crop mode first; the finger-removal switch is then set
            // from that same mode.
            EventAggregator<BookManualCropingChangedEventArgs>.Instance.Publish(null,
                new BookManualCropingChangedEventArgs()
                {
                    Cropping = bookNavigtionViewModel.NavigationParameter.Cropping.CroppingMode
                });

            // Straight fitting turns finger removal off, and every other crop mode turns it back
            // on.
            if (bookNavigtionViewModel.NavigationParameter.Cropping.CroppingMode == CroppingEnum.StraightFitting)
            {
                bookNavigtionViewModel.RemoveFingerIsEnable = false;
            }
            else
            {
                bookNavigtionViewModel.RemoveFingerIsEnable = true;
            }
        }

        /// <summary>
        /// set the Color Mode (last time) or default black/white
        /// </summary>
        /// <param name="bookVm"></param>
        public static void InitailizedImageSetting(BookNavigationViewModel bookVm)
        {
            // The image-setting (colour) options come from the book list in the software model,
            // and the saved Book_Effect value selects one.
            bookVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForBook);
            bookVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(bookVm.ImageSettingOptionModels, "Book_Effect");
        }

        /// <summary>
        /// set the Output Format (last time) or default (Automatic)
        /// </summary>
        /// <param name="bookVm"></param>
        public static void InitailizedOutputFormat(BookNavigationViewModel bookVm)
        {
            bookVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForBook);
            // Each option gets its list position as Key, and the Line and Line1 formats are also
            // marked as split-line.
            for (int i = 0; i < bookVm.OutputFormatOptionModels.Count; i++)
            {
                if (bookVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line || bookVm.OutputFormatOptionModels[i].OutputFormatMode == OutputFormatEnum.Line1)
                {
                    bookVm.OutputFormatOptionModels[i].IsSplitLine = true;
                }

                // Keys are numbered before the Epub entry is inserted, so they reflect the list as
                // loaded from the software model and not the final order.
                bookVm.OutputFormatOptionModels[i].Key = i;
            }

            // The Epub text option goes just before the first Word or PDF entry, or at the end
            // when neither exists. Example: for [JPG, TXT, PDF, Word] the index is 2, so the list
            // becomes [JPG, TXT, Epub, PDF, Word].
            if (bookVm.OutputFormatOptionModels.Any(s => s.OutputFormatMode == OutputFormatEnum.Word || s.OutputFormatMode == OutputFormatEnum.PDF))
            {
                int sindex = bookVm.OutputFormatOptionModels.IndexOf(bookVm.OutputFormatOptionModels.First(s => s.OutputFormatMode == OutputFormatEnum.Word || s.OutputFormatMode == OutputFormatEnum.PDF));
                bookVm.OutputFormatOptionModels.Insert(sindex, new OutputFormatOptionModel()
                {
                    OutputFormatMode = OutputFormatEnum.Epub_Text,
                    DisplayKey = "Key_OutputFormat_EpubText"
                });
            }
            else
            {
                bookVm.OutputFormatOptionModels.Add(new OutputFormatOptionModel()
                {
                    OutputFormatMode = OutputFormatEnum.Epub_Text,
                    DisplayKey = "Key_OutputFormat_EpubText"
                });
            }

            // The saved Book_Output value selects the current format from the finished list, which
            // now includes the Epub entry.
            bookVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(bookVm.OutputFormatOptionModels, "Book_Output");

            // When the software model enables TTS on every device, the audio formats are offered.
            // Otherwise the main device's IsSupportLightCtrl value decides.
            if (App.SoftwareModel.IsAllDeiveceOpenTTS == 1)
                bookVm.UpdateOutPutFormatByTTS(true);
            else
                bookVm.UpdateOutPutFormatByTTS(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl);

            // A restored Mp3 or Wav choice is checked against the recognition service here, just
            // as OutputFormatChanged checks a choice the user makes later.
            if (bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 ||
                bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
            {
                // The check applies only when IsCanTTS is true; otherwise IsOpenTTS keeps whatever
                // value it already had.
                if (bookVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                            RecogTheadSvc.Instance.PopTTSWaring();
                        // Without a running recognition service the format falls back to the JPG
                        // entry and TTS is switched off. The warning pops only if the service has
                        // not been told to suppress it.
                        bookVm.NavigationParameter.OutputFormat = bookVm.OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        bookVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        bookVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
            // Whether language selection is enabled depends on the format that is finally
            // selected, including a fallback to JPG.
            SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);

        }

        /// <summary>
        /// process the output format changed event
        /// </summary>
        public static void OutputFormatChanged(EventCommandParameter obj)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Audio formats need the recognition service. Choosing any other format turns TTS off.
            if (bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Mp3 || bookVm.NavigationParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Wav)
            {
                if (bookVm.IsCanTTS)
                {
                    if (!RecogTheadSvc.Instance.IsEnabled)
                    {
                        if (!RecogTheadSvc.Instance.IsTTSWaringNoPop)
                            RecogTheadSvc.Instance.PopTTSWaring();
                        bookVm.NavigationParameter.OutputFormat = bookVm.OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == OutputFormatEnum.JPG);
                        bookVm.NavigationParameter.IsOpenTTS = false;
                    }
                    else
                    {
                        bookVm.NavigationParameter.IsOpenTTS = true;
                    }
                }
            }
            else
            {
                bookVm.NavigationParameter.IsOpenTTS = false;
            }
            // TTSCheck publishes the new TTS state before the language combo is updated.
            TTSCheck(bookVm);
            // Because it runs last, this call sets LanguageIsEnable from the format alone and
            // replaces the value that TTSCheck set from IsOpenTTS.
            SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
        }

        /// <summary>
        /// set the NameFormat (last Time) or default (number)
        /// </summary>
        /// <param name="bookVm"></param>
        public static void InitailizedNameFormat(BookNavigationViewModel bookVm)
        {
            // Book mode has only two naming schemes, serial number and date-time, and they are
            // built here rather than read from the software model.
            bookVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            bookVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            bookVm.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });
            // The Book_Names setting picks one of the two schemes; WriteLastSetting stores the
            // chosen NameFormatMode under the same key.
            bookVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(bookVm.NameFormatOptionModels, "Book_Names");
        }

        /// <summary>
        /// Initializing Timing
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        public static void InitializedTiming(BookNavigationViewModel bookNavigtionViewModel)
        {
            bookNavigtionViewModel.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForBook);
            bookNavigtionViewModel.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(bookNavigtionViewModel.TimingOptionModels, "Book_Timing");

            // Manual timing shows the single capture button; every timed mode shows the timing
            // controls instead. SelectedTimingChanged applies the same rule later.
            if (bookNavigtionViewModel.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                bookNavigtionViewModel.BookTimingVisibility = Visibility.Collapsed;
                bookNavigtionViewModel.BookCaptureVisibility = Visibility.Visible;
            }
            else
            {
                bookNavigtionViewModel.BookCaptureVisibility = Visibility.Collapsed;
                bookNavigtionViewModel.BookTimingVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Timing selection changed
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            BookNavigationViewModel bkVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Same visibility rule as InitializedTiming, applied when the user picks another
            // timing option.
            if (bkVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                bkVm.BookTimingVisibility = Visibility.Collapsed;
                bkVm.BookCaptureVisibility = Visibility.Visible;
            }
            else
            {
                bkVm.BookTimingVisibility = Visibility.Visible;
                bkVm.BookCaptureVisibility = Visibility.Collapsed;
            }

            // Unlike most events in this class, this one is published with the view model as its
            // sender.
            EventAggregator<TimingChangedEventArg>.Instance.Publish(bkVm,
                new TimingChangedEventArg()
                {
                    Timing = bkVm.NavigationParameter.Timing.TimingMode
                });
        }

        /// <summary>
        /// Initializing Remove Finger
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        public static void InitailizedRemoveFinger(BookNavigationViewModel bookNavigtionViewModel)
        {
            // The boolean is restored from Book_RemoveFinger, the key that WriteLastSetting uses.
            bookNavigtionViewModel.NavigationParameter.RemoveFinger = LastSettingHelper.ReadValue<bool>("Book_RemoveFinger");
        }

        /// <summary>
        /// When Remove Finger Changed PUblish the event, let other ViewModel to response
        /// </summary>
        public static void RemoveFingerChanged(EventCommandParameter obj)
        {
            BookNavigationViewModel bkVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // No state changes here; subscribers act on the published flag.
            EventAggregator<RemoveFingerChangedEventArg>.Instance.Publish(
                null,
                new RemoveFingerChangedEventArg()
                {
                    IsRemoveFinger = bkVm.NavigationParameter.RemoveFinger
                });
        }

        /// <summary>
        /// Initializing Edge Restore
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        public static void InitailizedEdgeRestore(BookNavigationViewModel bookNavigtionViewModel)
        {
            // Restored from Book_Edgerestore, matching the key written in WriteLastSetting.
            bookNavigtionViewModel.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>("Book_Edgerestore");
        }

        /// <summary>
        /// Initializing  LanguageOption
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        public static void InitailizedLanguageOption(BookNavigationViewModel bookNavigtionViewModel)
        {
            // A fresh collection is built on each call, so initializing again does not duplicate
            // entries.
            bookNavigtionViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();            
            #region in book mode  Recongition With OCR API --> LanguageModel.txt datasourse difference
            List<IRISRecoginizeLanguageModel> recognizeLanguages = new List<IRISRecoginizeLanguageModel>();
            // The OCR helper fills recognizeLanguages through its out parameter, replacing the
            // empty list created above.
            CmOCRProcessHelper.GetLanguage(out recognizeLanguages);
            #endregion
            try
            {
                // Each OCR language becomes one option: its Key becomes LanguageKey and its Name
                // becomes DisplayName. DisplayName is the value later matched against the saved
                // Book_Language.
                foreach (IRISRecoginizeLanguageModel item in recognizeLanguages)
                {

                    bookNavigtionViewModel.LanguageOptionModels.Add(new LanguageOptionModel()
                    {
                        LanguageKey = item.Key,
                        DisplayName = item.Name
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            // Selection runs after the catch, so a fill that fails partway still selects from the
            // options already added.
            SetCurrentLanguage(bookNavigtionViewModel);
        }

        /// <summary>
        /// Process OCR And watermark Operation Or  For Normal
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="index"></param>
        private static void OCRAndWatermarkProcess(ServiceModel serviceModel, int index)
        {
            // Only the watermark step is applied here, for the page at the given index (0 left, 1
            // right), and only when watermarking is enabled on the service model.
            if (serviceModel.WatermarkParameter.IsEnable)
            {
                bool isUseWaterMask = ImageProcessHelper.Capture_WaterMark(serviceModel, index);
            }
        }

        /// <summary>
        /// Background Method  to process the image
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker's thread. It keeps taking the oldest shot until the
            // list is empty, so shots queued while it runs are handled in the same run.
            BookNavigationViewModel bookNavigtionViewModel = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            while (waitProcessPath.Count > 0)
            {
                bookNavigtionViewModel.IsImageProcess = true;
                BookWaitPorcessPageModel bookWaitPorcessPageModel = new BookWaitPorcessPageModel();
                // The take and the removal happen under the lock that AfterCapture,
                // CoverAfterCapture and DeleteImageFormWaitProcess hold when they change the list.
                lock (waitProcessPath)
                {
                    bookWaitPorcessPageModel = waitProcessPath[0];
                    if (waitProcessPath.Count > 0)
                        waitProcessPath.RemoveAt(0);
                }
                // Cover shots go to the single-page routine; every other shot is treated as a
                // two-page spread.
                if (bookWaitPorcessPageModel.BookCaptureMode == BookCaptureModeEnum.Cover)
                {
                    CoverImageProcess(bookWaitPorcessPageModel.ImagePath, bookNavigtionViewModel);

                }
                else//Normal
                {
                    NormalImageProcessFor660(bookWaitPorcessPageModel.ImagePath, bookNavigtionViewModel);
                }
            }
            // Once the list is empty the busy flag drops. The RunWorkerCompleted handler set in
            // InitializedModel then restarts the worker if a shot arrived in the meantime.
            bookNavigtionViewModel.IsImageProcess = false;
            bookNavigtionViewModel.ImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Process a captured double page image into left and right pages
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="bkVm"></param>
        private static void NormalImageProcessFor660(string imagePath, BookNavigationViewModel bkVm)
        {
            // Precondition: AfterCapture must have added an entry with this SrcPath, because First
            // throws when none matches.
            KeyValuePair<ServiceModel, BookPageModel> serviceModelPair = waitProcessImage.First(x => x.Key.SrcPath == imagePath);
            ServiceModel serviceModel = serviceModelPair.Key;
            BookPageModel pageModel = serviceModelPair.Value;
            // The left page is flagged busy on the UI thread and commands are asked to re-query
            // before any pixel work starts.
            ApplicationHelper.Invoke(() =>
            {
                pageModel.LeftPage.IsProcessing = true;
                CommandManager.InvalidateRequerySuggested();
            });
            try
            {
                // mcvLoadImage returns a native handle, and IntPtr.Zero means the load failed, in
                // which case the page is finished without output.
                serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                if (serviceModel.Src != IntPtr.Zero)
                {
                    double picWidth = bkVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                    double picHeight = bkVm.VideoManager.MainDeviceScene.currentShowResolution.Height;
                     
                    // The crop rectangle list is converted into the service model's point
                    // positions before the book split runs.
                    PointHelper.CalPointPostion(serviceModel.CroppingModel.ListRect, serviceModel);
                    // type is captured by the tip callback and also passed by ref, so the helper
                    // can set it and the tip then shows the value the helper wrote.
                    int type = 0;
                    List<BookImageInfoModel> ImageInfo = ImageProcessHelper.Capture_BookImageProcess(serviceModel, x =>
                    {
                        // The helper reports progress through this callback. CroppingComplete
                        // gives the page models the split source paths, index 0 for left and 1 for
                        // right, as BeforeCapture prepared them.
                        if (x == BookProcessEnum.CroppingComplete)
                        {
                            ApplicationHelper.Invoke(() =>
                            {
                                pageModel.LeftPage.SrcPath = serviceModel.BookPagePathList[0];
                                pageModel.RightPage.SrcPath = serviceModel.BookPagePathList[1];
                            });
                        }
                        else if (x == BookProcessEnum.LeftProcessComplete)//Only Left
                        {
                            // The left page is finished first: the watermark is applied, then
                            // DstList[0] is saved to DstPathList[0] with the service model's DPI.
                            OCRAndWatermarkProcess(serviceModel, 0);
                            int quality = 100;
                            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                            {
                                quality = ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType);
                            }
                            ImageProcessHelper.SaveImage(serviceModel.DstPathList[0], serviceModel.DstList[0], serviceModel.xDPI, serviceModel.yDPI, 100);
                            // After the left save, the busy marker moves to the right page, and
                            // the left page receives its saved path, its service context and its
                            // display path.
                            ApplicationHelper.Invoke(() =>
                            {
                                pageModel.LeftPage.IsProcessing = false;
                                pageModel.RightPage.IsProcessing = true;
                                pageModel.LeftPage.FileInfo.Path = serviceModel.DstPathList[0];
                                pageModel.LeftPage.ServiceDataContext = serviceModel;
                                pageModel.LeftPage.DisplayPath = serviceModel.DisplayPathList[0];
                            });
                        }
                        else if (x == BookProcessEnum.RightProcessComplete)
                        {
                            // The right page at index 1 goes through the same steps; its busy flag
                            // is cleared later, in the finally block.
                            OCRAndWatermarkProcess(serviceModel, 1);
                            int quality = 100;
                            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                            {
                                quality = ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType);
                            }
                            ImageProcessHelper.SaveImage(serviceModel.DstPathList[1], serviceModel.DstList[1], serviceModel.xDPI, serviceModel.yDPI, 100);
                            ApplicationHelper.Invoke(() =>
                            {
                                pageModel.RightPage.FileInfo.Path = serviceModel.DstPathList[1];
                                pageModel.RightPage.ServiceDataContext = serviceModel;
                                pageModel.RightPage.DisplayPath = serviceModel.DisplayPathList[1];
                            });
                        }
                    }, () =>
                    {
                        // The second callback shows the image-setting tip for the type value and
                        // starts the view model's tip timer.
                        ViewModelLocator.GetInstance().VideoViewModel.SetImageSettingTipText(type, false);
                        ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = true;
                        bkVm.ImageSettingTimer.Start();
                    }, ref type);
                    // Edge points are copied only when the helper returns exactly two entries,
                    // index 0 for the left page and 1 for the right. Each point goes into both the
                    // working list and its Copy list, on the UI thread.
                    if (ImageInfo.Count == 2)
                    {
                        ApplicationHelper.Invoke(() =>
                       {
                           for (int i = 0; i < ImageInfo[0].TopPointList.Count; i++)
                           {
                               pageModel.LeftPage.TopPoints.Add(ImageInfo[0].TopPointList[i]);
                               pageModel.LeftPage.TopPointsCopy.Add(ImageInfo[0].TopPointList[i]);
                           }
                           for (int j = 0; j < ImageInfo[0].BottomPointList.Count; j++)
                           {
                               pageModel.LeftPage.BottomPoints.Add(ImageInfo[0].BottomPointList[j]);
                               pageModel.LeftPage.BottomPointsCopy.Add(ImageInfo[0].BottomPointList[j]);
                           }
                           for (int i = 0; i < ImageInfo[1].TopPointList.Count; i++)
                           {
                               pageModel.RightPage.TopPoints.Add(ImageInfo[1].TopPointList[i]);
                               pageModel.RightPage.TopPointsCopy.Add(ImageInfo[1].TopPointList[i]);
                           }
                           for (int j = 0; j < ImageInfo[1].BottomPointList.Count; j++)
                           {
                               pageModel.RightPage.BottomPoints.Add(ImageInfo[1].BottomPointList[j]);
                               pageModel.RightPage.BottomPointsCopy.Add(ImageInfo[1].BottomPointList[j]);
                           }
                       });
                    }
                }
                else
                {
                    // A failed load is only logged; the finally block still clears the busy flags
                    // and releases the service model.
                    LogHelper.LogInfo("Book loaded iamge is failed");
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // The finally block runs on success, on failure and on exception alike, so neither
                // page stays marked as processing.
                CommandManager.InvalidateRequerySuggested();
                // The map entry is removed under the same lock that guards its addition in
                // AfterCapture and its removal in DeleteImageFormWaitProcess.
                lock (waitProcessPath)
                {
                    waitProcessImage.Remove(serviceModel);
                }
                // Both pages are marked not processing and complete here, even when the load
                // failed or threw.
                ApplicationHelper.Invoke(() =>
                {
                    pageModel.LeftPage.IsProcessing = false;
                    pageModel.RightPage.IsProcessing = false;
                    pageModel.LeftPage.IsProcessComplate = true;
                    pageModel.RightPage.IsProcessComplate = true;
                    CommandManager.InvalidateRequerySuggested();
                });
                // On a separate task the source file goes back to SaveImageHelper, the service
                // model is disposed and memory is trimmed, so the worker can move on to the next
                // shot.
                Task.Factory.StartNew(() =>
                {
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();
                    // Only when both destination paths are set is the pair enabled, given its
                    // final paths, written to the temp-file recovery store and reported through
                    // ReportProcessEventArgs. The sender string names this routine.
                    if (!string.IsNullOrEmpty(serviceModel.DstPathList[0]) && !string.IsNullOrEmpty(serviceModel.DstPathList[1]))
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            pageModel.LeftPage.IsProcessing = false;
                            pageModel.RightPage.IsProcessing = false;
                            pageModel.LeftPage.IsProcessComplate = true;
                            pageModel.RightPage.IsProcessComplate = true;
                            pageModel.LeftPage.IsEnabled = true;
                            pageModel.RightPage.IsEnabled = true;
                            pageModel.LeftPage.FileInfo.Path = serviceModel.DstPathList[0];
                            pageModel.RightPage.FileInfo.Path = serviceModel.DstPathList[1];
                            CommandManager.InvalidateRequerySuggested();
                            IocContainer.Resolve<IRecoverTempFile>().WriteBookBasePageToFiles(pageModel);
                            EventAggregator<ReportProcessEventArgs>.Instance.Publish("NormalImageProcessFor660", new ReportProcessEventArgs());
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Cover Image capture 
        /// </summary>
        /// <param name="imagePath"></param>
        /// <param name="bookNavigtionViewModel"></param>
        private static void CoverImageProcess(string imagePath, BookNavigationViewModel bookNavigtionViewModel)
        {
            // The same precondition as in the two-page routine applies: CoverAfterCapture must
            // have registered this SrcPath, or First throws.
            KeyValuePair<ServiceModel, BookSinglePageModel> pageModelPair = waitProcessCover.First(x => x.Key.SrcPath == imagePath);
            ServiceModel serviceModel = pageModelPair.Key;
            BookSinglePageModel pageModel = pageModelPair.Value;
            try
            {
                serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                if (serviceModel.Src != IntPtr.Zero)
                {
                    // cover img set by image data while exchanged from Normal
                    if (serviceModel.DstPathList.Count > 0)
                    {
                        // The pre-process step returns cropping points for the cover at the
                        // preview resolution. The first entry is copied into the page model on the
                        // UI thread through a blocking Invoke.
                        List<ImageInfoModel> croppingPoints = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, bookNavigtionViewModel.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, bookNavigtionViewModel.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            PointHelper.CopyPointFromImageInfoModel(pageModel, croppingPoints[0]);
                        }));
                    }

                    // The cover is flagged busy only after its image has loaded; a failed load
                    // leaves everything to the finally block.
                    ApplicationHelper.Invoke(() =>
                    {
                        pageModel.IsProcessing = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    // Processing and saving use index 0 only, the single destination path that
                    // CoverBeforeCapture added.
                    IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, 0, 0);
                    ImageProcessHelper.SaveImage(serviceModel.DstPathList[0], serviceModel.DstList[0], serviceModel.xDPI, serviceModel.yDPI, 100);
                    // The temp-file UI is updated with the saved path before the finally block
                    // enables the page.
                    IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(pageModel, serviceModel, serviceModel.DstPathList[0]);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // This runs on every outcome. The cover is enabled and keeps its service model as
                // ServiceDataContext even when the load failed.
                ApplicationHelper.Invoke(() =>
                {
                    pageModel.IsProcessing = false;
                    pageModel.IsProcessComplate = true;
                    pageModel.IsEnabled = true;
                    pageModel.ServiceDataContext = serviceModel;
                    CommandManager.InvalidateRequerySuggested();
                });
                // Removal takes the same lock as the addition in CoverAfterCapture.
                lock (waitProcessPath)
                {
                    waitProcessCover.Remove(serviceModel);
                }
                // Cleanup runs off the worker thread, as in the two-page routine, but without the
                // recovery write or the progress report.
                Task.Factory.StartNew(() =>
                {
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();
                });
            }
        }

        /// <summary>
        /// Set Language  ComboBox is disable
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        /// <param name="outputFormatEnum"></param>
        private static void SetLanguageDisable(BookNavigationViewModel bookNavigtionViewModel, OutputFormatEnum outputFormatEnum)
        {
            // The JPG, PNG, BMP and PDF outputs disable the language combo; every other format,
            // such as Word, Epub, Mp3 or Wav, enables it.
            switch (outputFormatEnum)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PDF:
                    bookNavigtionViewModel.LanguageIsEnable = false;
                    break;
                default:
                    bookNavigtionViewModel.LanguageIsEnable = true;
                    break;
            }
        }

        /// <summary>
        /// Get the Language is  last Time  From lastSetting : Default simple chinese +english
        /// </summary>
        /// <param name="bookNavigtionViewModel"></param>
        private static void SetCurrentLanguage(BookNavigationViewModel bookNavigtionViewModel)
        {
            // The saved Book_Language value is a display name, because WriteLastSetting stores
            // SelectLanguageOption.DisplayName.
            string key = LastSettingHelper.ReadValue<string>("Book_Language");
            // Selection falls through three steps: the saved name, then the option named
            // "Simplified chinese+English", then the first option in the list.
            var theMath= bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == key);
            if (theMath != null)
            {
                bookNavigtionViewModel.NavigationParameter.SelectLanguageOption = theMath;
            }
            else
            {
                var defaultOption = bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == "Simplified chinese+English");
                if (defaultOption != null)
                {
                    bookNavigtionViewModel.NavigationParameter.SelectLanguageOption = defaultOption;
                }
                else
                {
                    // FirstOrDefault yields null when no language option exists, and
                    // SelectLanguageOption then becomes null.
                    bookNavigtionViewModel.NavigationParameter.SelectLanguageOption = bookNavigtionViewModel.LanguageOptionModels.FirstOrDefault();
                }
            }           
        }

        /// <summary>
        /// When begin capture and change the button ui status
        /// </summary>
        /// <param name="obj"></param>
        public static void StartAutoCapture(EventCommandParameter obj)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // IsTiming is set before the event, so listeners read IsBegin as true; StopTiming
            // clears it again.
            bookVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(
                null,
                new CaptureStatusChangedEventArg()
                {
                    IsBegin = bookVm.IsTiming
                });          

            // While timing runs, Start is disabled and Stop is enabled; StopTiming's continuation
            // reverses both.
            bookVm.BookStartTimingIsEnable = false;
            bookVm.BookStopTimingIsEnable = true;
            // Each timed mode passes its own pair of arguments and the AutoCaptureCallBack
            // delegate to the video manager. TimingEnum.Manual matches no case, so no device
            // timing starts, although the flags above are already set.
            switch (bookVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    bookVm.VideoManager.StartAutoCaptureTiming(0, 3, new AutoCaptureTimingFun(AutoCaptureCallBack), true);
                    break;
                case TimingEnum.TimingSeven:
                    bookVm.VideoManager.StartAutoCaptureTiming(1, 7, new AutoCaptureTimingFun(AutoCaptureCallBack), true);
                    break;
                case TimingEnum.TimingFive:
                    bookVm.VideoManager.StartAutoCaptureTiming(1, 5, new AutoCaptureTimingFun(AutoCaptureCallBack), true);
                    break;
            }
        }

        /// <summary>
        /// Whether capture can begin
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanBeginDrawing(EventCommandParameter arg)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Same test as CanPhoto: both delegate to CaptureButtonCanIsEnable.
            return bookVm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// CommandBinding command
        /// </summary>
        /// <param name="obj"></param>
        public static void StopAutoCapture(EventCommandParameter obj)
        {
            StopTiming();
        }

        /// <summary>
        /// Stop Timing
        /// </summary>
        public static void StopTiming()
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // A second call made while a stop is in progress returns here, because IsTiming is
            // cleared before any other work.
            if (!bookVm.IsTiming) return;

            bookVm.IsTiming = false;

            // The device call runs on a task. The stop button is disabled first through a blocking
            // Invoke, so CanStop returns false for the whole stop.
            Task.Factory.StartNew(() =>
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bookVm.StopButtonIsEnable = false;
                    CommandManager.InvalidateRequerySuggested();
                }));

                try
                {
                    // An error while stopping the device is logged and does not block the UI reset
                    // in the continuation.
                    DeviceOpManager.StopAutoCaptureTiming(bookVm.VideoManager.MainDeviceScene.CurrentDevice);
                }
                catch (Exception ex)
                {

                    LogHelper.LogError(ex);
                }
            }).ContinueWith(x =>
            {
                // The continuation runs whether or not the stop threw, and it restores the buttons
                // on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bookVm.StopButtonIsEnable = true;
                    bookVm.BookStartTimingIsEnable = true;
                    bookVm.BookStopTimingIsEnable = false;
                    // IsBegin now carries IsTiming, which is false unless a new timing run has
                    // started in the meantime.
                    EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(
                      null,
                      new CaptureStatusChangedEventArg()
                      {
                          IsBegin = bookVm.IsTiming
                      });

                    // The temp-file progress value is reset to 0 when timing ends.
                    EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null,
                        new TempFileProcessValueChangedEventArg()
                        {
                            ProcessValue = 0
                        });
                }));
            });
        }

        /// <summary>
        /// CommandBinding command
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanStop(EventCommandParameter arg)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Returns false while StopTiming is talking to the device, which disables the stop
            // command during that time.
            return bookVm.StopButtonIsEnable;
        }

        /// <summary>
        /// Automatic Call back 
        /// </summary>
        /// <param name="curValue"></param>
        /// <param name="totalValue"></param>
        public static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Each timer tick is forwarded, with its current and total counts and the book view
            // model, to the timing-capture service.
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, bookVm);
        }

        /// <summary>
        /// Cover Before Capture Event
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <returns></returns>
        public static bool CoverBeforeCapture(ServiceModel serviceModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // UpdateServiceModel can replace the model through ref, and a false result cancels the
            // capture before anything is queued.
            if (!bookVm.UpdateServiceModel(ref serviceModel))
            {
                return false;
            }

            // Unless the manual free-crop area is visible, the factory sets the cropping
            // rectangle.
            if (bookVm.VideoParameter.ManualFreeVisibility != Visibility.Visible)
            {
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
            }

            // A model that was replaced with null also cancels the capture.
            if (serviceModel == null)
            {
                return false;
            }

            // The cover page model starts disabled and busy, with the page type that
            // ChangBookCapture stored when cover mode was entered.
            BookSinglePageModel pageModel = new BookSinglePageModel()
            {
                FileInfo = new Models.TempFile.FileModel()
                {
                    Path=string.Empty,
                    ModelType = 1
                },
                IsEnabled = false,
                IsProcessing = true,
                PageType = bookVm.PageType
            };
            // Queued before the shot exists; CoverAfterCapture dequeues it for the matching shot.
            BookSinglePages.Enqueue(pageModel);

            // Covers ignore the user's options: crop is automatic, colour is full, edge restore
            // and auto rotation are off.
            serviceModel.CroppingModel.Cropping = CroppingEnum.Automatic;
            serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.FullColor;
            serviceModel.IsEdgeRestore = false;
            serviceModel.IsAutoRotate = false;
            // One source path, one destination path and one display path are created;
            // CoverImageProcess uses index 0 of each list.
            serviceModel.SrcPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            string dstPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            serviceModel.DstPathList.Add(dstPath);
            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(bookVm.Navigation, serviceModel.ChildPath));

            // Published with the view model as sender and the new busy cover model as payload. The
            // method returns true only after the model has been queued and published.
            EventAggregator<TemFileBookCoverCaptureEventArg>.Instance.Publish(
                bookVm,
                new TemFileBookCoverCaptureEventArg()
                {
                    FileModel = pageModel
                });
            return true;
        }

        /// <summary>
        /// Before Capture Event
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <returns></returns>
        public static bool BeforeCapture(ServiceModel serviceModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            CroppingEnum croppingMode = bookVm.NavigationParameter.Cropping.CroppingMode;
            // With straight fitting and no manual crop area, the magazine crop rectangle is reset
            // from the video manager before the service model is updated.
            if (croppingMode == CroppingEnum.StraightFitting)
            {
                bool isManual = bookVm.VideoParameter.MagazineManualCropingVisibility == Visibility.Visible;
                if (!isManual)
                {
                    bookVm.VideoParameter.InitilizationMagazineCroppingRectSize(bookVm.VideoManager);
                }
            }

            // A false result stops the method before any paths or page models are created, so
            // BookPages stays in step with the shots.
            if (!bookVm.UpdateServiceModel(ref serviceModel))
            {
                return false;
            }

            // The OCR language is taken by display name, the same value that is stored under
            // Book_Language.
            serviceModel.Language = bookVm.NavigationParameter.SelectLanguageOption.DisplayName;
            #region Create SrcPath    
            serviceModel.SrcPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            // Each list gets two entries derived from SrcPath, index 0 for the left page and 1 for
            // the right, and NormalImageProcessFor660 reads them by those indices. The flag
            // arguments choose between the source-split, destination and display variants.
            string srcLeftPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true, true, false);
            serviceModel.BookPagePathList.Add(srcLeftPath);
            string srcRightPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false, true, false);
            serviceModel.BookPagePathList.Add(srcRightPath);
            #endregion

            #region Create DstPath 
            string dstLeftPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true, false, false);
            serviceModel.DstPathList.Add(dstLeftPath);
            string dstRightPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false, false, false);
            serviceModel.DstPathList.Add(dstRightPath);
            #endregion

            #region Create DispPath 
            string dispLeftPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, true, false, true);
            serviceModel.DisplayPathList.Add(dispLeftPath);
            string dispRightPath = PathHelper.GetBookTempFilePath(serviceModel.SrcPath, false, false, true);
            serviceModel.DisplayPathList.Add(dispRightPath);
            #endregion      
            // Both pages start disabled with empty file paths and keep the crop mode that was in
            // force at capture. The pair is checked for export from the start.
            BookPageModel pageModel = new BookPageModel()
            {              
                LeftPage = new BookSinglePageModel()
                {
                    FileInfo = new Models.TempFile.FileModel()
                    {
                        Path = string.Empty,
                        ModelType = 1
                    },
                      IsEnabled = false,
                      PageType = BookPageType.Left, Cropping = croppingMode
                },
                RightPage = new BookSinglePageModel()
                {
                    FileInfo = new Models.TempFile.FileModel()
                    {
                        Path = string.Empty,
                        ModelType = 1
                    },
                     IsEnabled = false,
                      PageType = BookPageType.Right, Cropping = croppingMode
                },
                IsExportChecked = true
            };        
            // Queued for AfterCapture, which dequeues one model per shot.
            BookPages.Enqueue(pageModel);

            // The temp-file list receives the empty pair now, before the shot is taken.
            EventAggregator<TempFileBookCollectionChangedEventArg>.Instance.Publish(
                null,
                new TempFileBookCollectionChangedEventArg()
                {
                    BookPage = pageModel
                });
            return true;
        }

        /// <summary>
        /// CaptureM function call
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <returns></returns>
        public static bool CaptureM(ServiceModel serviceModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;

            // The capture button is disabled asynchronously; AfterCapture and CoverAfterCapture
            // enable it again.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                bookVm.CaptureButtonIsEnabled = false;
            }), null);


           // The device writes the shot to the SrcPath built in BeforeCapture or
           // CoverBeforeCapture, and its success flag becomes the return value.
           bool isSuccess= bookVm.VideoManager.CaptureM(serviceModel.SrcPath, bookVm.VideoManager.MainDeviceScene.CurrentDevice);
            if (isSuccess)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// After Cover Capture Event And Process Cover
        /// </summary>
        /// <param name="serviceModel"></param>
        public static void CoverAfterCapture(ServiceModel serviceModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            #region Set control is enable to true
            // Buttons are enabled again before the null check, so the UI is freed even when no
            // model arrives.
            SetControlIsEnableToTrue(bookVm);
            #endregion
            if (serviceModel == null)
                return;

            // With no pending cover model the capture is dropped unprocessed, and uncounted.
            if (BookSinglePages.Count <= 0)
            {
                SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                return;
            }

            // ExitBookCoverModelEventArg is published synchronously on the UI thread before the
            // shot is queued.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                EventAggregator<ExitBookCoverModelEventArg>.Instance.Publish(
                bookVm,
                new ExitBookCoverModelEventArg());
            }));

            // The list entry, the map entry and the worker start all happen under one lock, so the
            // worker never takes a path before its map entry exists.
            lock (waitProcessPath)
            {
                waitProcessPath.Add(new BookWaitPorcessPageModel()
                {
                    ImagePath = serviceModel.SrcPath,
                    BookCaptureMode = BookCaptureModeEnum.Cover
                });
                // Dequeue takes the oldest cover model, which is the one CoverBeforeCapture made
                // for this shot as long as the calls stayed in step.
                waitProcessCover.Add(serviceModel, BookSinglePages.Dequeue());

                // When the worker is already busy, its loop or its restart picks up the new
                // entry. Otherwise a new run starts.
                if (!bookVm.ImageProcessThread.IsBusy)
                {
                    bookVm.IsImageProcess = true;
                    bookVm.ImageProcessThread.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// After Capture Event with normal image
        /// </summary>
        /// <param name="serviceModel"></param>
        public static void AfterCapture(ServiceModel serviceModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // UI flags are posted asynchronously. CroppingIsEnabled stays true only until the
            // first pair is collected, so the crop mode is fixed once a book has pages.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                bookVm.IsImageProcess = true;
                bookVm.CaptureButtonIsEnabled = true;
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count <= 0;
            }), null);

            // With no pending page model the shot is handed to SaveImageHelper and never
            // processed.
            if (BookPages.Count <= 0)
            {
                SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                return;
            }

            // As in CoverAfterCapture, the list entry and the map entry are added together under
            // the lock, so the worker's lookup by path finds the pair.
            lock (waitProcessPath)
            {
                waitProcessPath.Add(new BookWaitPorcessPageModel()
                {
                    ImagePath = serviceModel.SrcPath,
                    BookCaptureMode = BookCaptureModeEnum.Normal
                });
                BookPageModel pageModel = BookPages.Dequeue();
                // Both pages point at the whole shot until the CroppingComplete callback swaps in
                // the split paths.
                pageModel.LeftPage.SrcPath = serviceModel.SrcPath;
                pageModel.RightPage.SrcPath = serviceModel.SrcPath;
                // The worker starts only when it is idle; a busy worker picks up the new entry in
                // its loop, or the completion handler restarts it.
                waitProcessImage.Add(serviceModel, pageModel);
                if (!bookVm.ImageProcessThread.IsBusy)
                {
                    bookVm.IsImageProcess = true;
                    bookVm.ImageProcessThread.RunWorkerAsync();
                }
            }
        }

        #region Private Method
        /// <summary>
        /// Button is enable = true
        /// </summary>
        /// <param name="bookVm"></param>
        private static void SetControlIsEnableToTrue(BookNavigationViewModel bookVm)
        {
            // The same UI updates as at the start of AfterCapture, posted asynchronously on the
            // dispatcher.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                bookVm.IsImageProcess = true;
                bookVm.CaptureButtonIsEnabled = true;
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count <= 0;
            }), null);
        }

        /// <summary>
        /// CommandBinding Execute
        /// </summary>
        /// <param name="obj"></param>
        public static void Photo(EventCommandParameter obj)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // The capture pipeline starts through the view model, using the current navigation,
            // the options and the toolbar state.
            bookVm.ExcuteAction(bookVm.Navigation, bookVm.NavigationParameter, bookVm.ToolBarParameter, null);
        }

        /// <summary>
        /// CommandBinding CannadExecute
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanPhoto(EventCommandParameter arg)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            return bookVm.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// CommandbIndnDING CannadExecute
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static bool CanExport(EventCommandParameter arg)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Export needs timing stopped, at least one exportable entry, and normal capture mode
            // rather than cover mode.
            return !bookVm.IsTiming && bookVm.GetExportList().Count > 0 && bookVm.NavigationParameter.BookCaptureMode == BookCaptureModeEnum.Normal;
        }

        /// <summary>
        /// CommandBindingCommand
        /// </summary>
        /// <param name="obj"></param>
        public static void Export(EventCommandParameter obj)
        {
            // OCR orientation is turned off for export before the dialog opens.
            CmOCRProcessHelper.OpenOrientationInExport(false);
            BookExportDialog bookExportDialog = new BookExportDialog();
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Subscribers receive the current output format and export type before the modal
            // dialog opens.
            var bookEvent = new BookExportEventArg();
            bookEvent.OutputOption = bookVm.NavigationParameter.OutputFormat;
            bookEvent.ExportType = bookVm.ExportType;
            EventAggregator<BookExportEventArg>.Instance.Publish(bookVm, bookEvent);
            bookExportDialog.ShowDialog();
        }

        /// <summary>
        /// Book Export Method
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="arg"></param>
        public static void BookExport(object sender, BookExportTypeEventArg arg)
        {
            try
            {
                BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
                // The chosen export type is kept on the view model, so WriteLastSetting stores it.
                bookVm.ExportType = arg.ExportType;
                List<string> srcList = bookVm.GetExportList();
                // Covers are inserted into the page list before export, laid out as the export
                // type needs.
                AddCoversToExportList(arg.ExportType, srcList, ViewModelLocator.GetInstance().TempFileViewModel);
                ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(bookVm.Navigation, bookVm.NavigationParameter, bookVm.ToolBarParameter, "");
                // If the service model cannot be updated, the export stops without any message.
                if (!bookVm.UpdateServiceModel(ref serviceModel)) return;
                // The book exporter gets the list with its blank slots and a PDF quality derived
                // from the compression type; empty entries left in its result are removed next.
                List<string> exportList = IocContainer.Resolve<IBookExport>().BookExport(arg.ExportType, srcList, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));
                serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                serviceModel.Language = bookVm.NavigationParameter.SelectLanguageOption.DisplayName;
                exportList.RemoveAll(s => string.IsNullOrEmpty(s));
                string desFolder=string.Empty;
                // The final export passes the single-OCR setting and the current TTS flag along
                // with the view-model instances.
                ExportApplictionHelper.Instance.Export(exportList, serviceModel, true, ViewModelLocator.GetInstance().VideoManagerViewModel,ViewModelLocator.MainViewInstance,App.SoftwareModel.IsUseSingleOCR, true, bookVm.NavigationParameter.IsOpenTTS);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The strip's covers join the book's export list: side by side for Combine, else each
        /// in its own pair with a blank slot.
        /// </summary>
        public static void AddCoversToExportList(ExportType exportType, List<string> srcList, TempFileViewModel vm)
        {
            // Combine puts the covers side by side; every other export type gives each cover a
            // blank partner.
            if (exportType == ExportType.Combine)
                AddCoverToExportListWhenMerge(srcList, vm);
            else
                AddCoverToExportListWhenNotMerge(srcList, true, vm);
        }

        /// <summary>
        /// Add Cover To Export List When Not Merge
        /// </summary>
        /// <param name="srcList"></param>
        /// <param name="isInsertStringEmpty"></param>
        private static void AddCoverToExportListWhenNotMerge(List<string> srcList, bool isInsertStringEmpty, TempFileViewModel vm)
        {
            // A cover counts only if it has a path, that path differs from ShopConsts.BookCover,
            // the cover is not processing, and cover export is checked; CheckCoverIsCanExport
            // applies the same test.
            if (!string.IsNullOrEmpty(vm.LeftCover.FileInfo.Path) && vm.LeftCover.FileInfo.Path != ShopConsts.BookCover && !vm.LeftCover.IsProcessing && vm.CoverExportIsChecked)
            {
                if (isInsertStringEmpty)
                {
                    // Example with pages [A, B]: the left cover L gives [L, "", A, B], and the
                    // right cover R then gives [L, "", "", R, A, B]. Read in pairs, that is (L,
                    // blank), (blank, R), (A, B).
                    srcList.Insert(0, vm.LeftCover.FileInfo.Path);
                    srcList.Insert(1, string.Empty);
                }
                else
                {
                    srcList.Insert(0, vm.LeftCover.FileInfo.Path);
                }
            }
            if (!string.IsNullOrEmpty(vm.RightCover.FileInfo.Path) && vm.RightCover.FileInfo.Path != ShopConsts.BookCover && !vm.RightCover.IsProcessing && vm.CoverExportIsChecked)
            {
                if (isInsertStringEmpty)
                {
                    srcList.Insert(2, string.Empty);
                    srcList.Insert(3, vm.RightCover.FileInfo.Path);
                }
                else
                {
                    // Without blank slots the covers are simply placed first, as [L, R, A, B].
                    srcList.Insert(1, vm.RightCover.FileInfo.Path);
                }
            }
        }

        /// <summary>
        /// Add Cover To Export List When Merge
        /// </summary>
        /// <param name="srcList"></param>
        private static void AddCoverToExportListWhenMerge(List<string> srcList, TempFileViewModel vm)
        {
            // The left cover goes to index 0 and the right to index 1, so with both present and
            // pages [A, B] the list becomes [L, R, A, B].
            if (CheckCoverIsCanExport(vm.LeftCover, vm))
            {
                srcList.Insert(0, vm.LeftCover.FileInfo.Path);
            }
            if (CheckCoverIsCanExport(vm.RightCover, vm))
            {
                srcList.Insert(1, vm.RightCover.FileInfo.Path);
            }
        }

        /// <summary>
        /// CheckCover exit And Export Or not
        /// </summary>
        /// <param name="coverPage"></param>
        /// <returns></returns>
        private static bool CheckCoverIsCanExport(BookSinglePageModel coverPage, TempFileViewModel vm)
        {
            // All four conditions must hold: a path is set, it differs from ShopConsts.BookCover,
            // the cover is not processing, and cover export is checked.
            if (!string.IsNullOrEmpty(coverPage.FileInfo.Path) && coverPage.FileInfo.Path != ShopConsts.BookCover && !coverPage.IsProcessing && vm.CoverExportIsChecked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Play Video button Command
        /// </summary>
        /// <param name="obj"></param>
        public static void PlayVideo(EventCommandParameter obj)
        {
            // PlayVideo and EnterCommand both open the same tutorial dialog modally.
            BookAnimatedTutorialDialog bookAnimatedTutorialDlg = CreateBookAnimatedWindow();
            bookAnimatedTutorialDlg.ShowDialog();
        }

        /// <summary>
        /// Wath Whole Tutorials Mannual Button Command
        /// </summary>
        /// <param name="obj"></param>
        public static void EnterCommand(EventCommandParameter obj)
        {
            BookAnimatedTutorialDialog bookAnimatedTutorialDlg = CreateBookAnimatedWindow();
            bookAnimatedTutorialDlg.ShowDialog();
        }

        /// <summary>
        /// Create the dilaog
        /// </summary>
        /// <returns></returns>
        private static BookAnimatedTutorialDialog CreateBookAnimatedWindow()
        {
            BookNavigationViewModel bkVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            BookAnimatedTutorialDialog bookAnimatedTutorialDlg = new BookAnimatedTutorialDialog()
            {
                Owner = ViewModelLocator.MainViewInstance
            };
            bookAnimatedTutorialDlg.DataContext = ViewModelLocator.GetInstance().BookAnimatedTutorial;
            // With a video manager, the dialog is three quarters of the preview resolution times
            // the status bar scale: 1920x1080 at scale 0.5 gives 720 by 405. Without one, it is
            // 500 by 400.
            if ((bkVm.VideoManager != null))
            {
                double width = bkVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                double height = bkVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height;
                StatusBarViewModel statusBarVm = ViewModelLocator.GetInstance().StatusBarViewModel;
                bookAnimatedTutorialDlg.Width = statusBarVm.Scale * width * 0.75;
                bookAnimatedTutorialDlg.Height = statusBarVm.Scale * height * 0.75;
            }
            else
            {
                bookAnimatedTutorialDlg.Width = 500;
                bookAnimatedTutorialDlg.Height = 400;
            }
            return bookAnimatedTutorialDlg;
        }
        #endregion

        /// <summary>
        /// Chage Book capture mode event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void BookCaptureMode(object sender, BookCaptureModeChangedEventArg eventArg)
        {
            ChangBookCapture(eventArg);
        }

        /// <summary>
        /// Apply the book capture mode to the navigation controls
        /// </summary>
        /// <param name="bookModel"></param>
        private static void ChangBookCapture(BookCaptureModeChangedEventArg bookModel)
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // The mode is stored first, because CanExport and the capture path read it from
            // NavigationParameter.
            bookVm.NavigationParameter.BookCaptureMode = bookModel.BookCaptureMode;
            if (bookModel.BookCaptureMode == BookCaptureModeEnum.Normal)
            {
                // Back in normal mode, cropping is enabled again only while no pairs have been
                // collected.
                bookVm.CroppingIsEnabled = bookVm.TempFileParameter.BookPageCollection.Count == 0;
                bookVm.TimingIsEnable = true;
                bookVm.EdgeRestoreIsEnable = true;
                bookVm.RemoveFingerIsEnable = true;
                bookVm.ImageSettingIsEnable = true;


                SetLanguageDisable(bookVm, bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
                // Timed modes bring the timing controls back; with manual timing the single
                // capture button stays in both modes.
                if (bookVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
                {
                    bookVm.BookCaptureVisibility = Visibility.Collapsed;
                    bookVm.BookTimingVisibility = Visibility.Visible;
                }
                bookVm.IsEnableCrop = true;
            }
            else
            {
                // Cover mode records which cover is wanted, for CoverBeforeCapture's page model,
                // and disables the options that cover captures override anyway.
                bookVm.PageType = bookModel.PageType;
                bookVm.LanguageIsEnable = false;
                bookVm.CroppingIsEnabled = false;
                bookVm.TimingIsEnable = false;
                bookVm.EdgeRestoreIsEnable = false;
                bookVm.RemoveFingerIsEnable = false;
                bookVm.ImageSettingIsEnable = false;
                // In cover mode a timed setting still shows the single capture button, so covers
                // are captured by hand.
                if (bookVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
                {
                    bookVm.BookCaptureVisibility = Visibility.Visible;
                    bookVm.BookTimingVisibility = Visibility.Collapsed;
                }
                bookVm.IsEnableCrop = false;
            }
        }

        /// <summary>
        /// Delete Image From Wait Process By Path
        /// </summary>
        /// <param name="deletePaths"></param>
        public static void DeleteImageFormWaitProcess(List<string> deletePaths)
        {
            // The lock is taken and released once for each path.
            foreach (string path in deletePaths)
            {
                lock (waitProcessPath)
                {
                    // Only shots that are still waiting are found here. A shot the worker has
                    // already taken has left the list and carries on with the pair it looked up.
                    BookWaitPorcessPageModel waitProcessPathModel = waitProcessPath.FirstOrDefault(x => x.ImagePath == path);
                    if (waitProcessPathModel != null)
                    {
                        waitProcessPath.Remove(waitProcessPathModel);
                        // A dropped shot leaves the shots in processing.
                        SaveImageHelper.AddSaveImage(path);
                    }
                    // The map entry is removed whether or not the shot was still in the list.
                    ServiceModel waitProcessPathServiceModel = waitProcessImage.Keys.FirstOrDefault(x => x.SrcPath == path);
                    if (waitProcessPathServiceModel != null)
                    {
                        waitProcessImage.Remove(waitProcessPathServiceModel);
                    }
                }
            }
        }

        /// <summary>
        /// Save the book mode settings for the next start
        /// </summary>
        public static void WriteLastSetting()
        {
            BookNavigationViewModel bookVm = ViewModelLocator.GetInstance().BookNavigtionViewModel;
            // Nothing is saved before the view model exists.
            if (bookVm == null) return;
            // These keys match the ones the initializers read: Book_BookMode, Book_Timing,
            // Book_RemoveFinger, Book_Edgerestore, Book_Language, Book_Effect, Book_Output,
            // Book_Prefix, Book_Names and Book_Export.
            LastSettingHelper.WriteValue("Book_BookMode", bookVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Book_BookType", bookVm.NavigationParameter.Paper.PaperMode);
            LastSettingHelper.WriteValue("Book_Timing", bookVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Book_RemoveFinger", bookVm.NavigationParameter.RemoveFinger);
            LastSettingHelper.WriteValue("Book_Edgerestore", bookVm.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Book_Language", bookVm.NavigationParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("Book_Effect", bookVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Book_Output", bookVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Book_Prefix", bookVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Book_Names", bookVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Book_Export", bookVm.ExportType);
            LastSettingHelper.WriteValue("Book_Path", bookVm.FolderParameter.CurrentFolderPath);
            // The view model saves its watermark and sub-camera settings itself, under the Book_
            // prefix.
            bookVm.WriteWatermarkAndSubCamera("Book_");
        }
    }
}
