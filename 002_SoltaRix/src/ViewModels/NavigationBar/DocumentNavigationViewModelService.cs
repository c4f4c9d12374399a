/*
 * Static handlers behind the document side panel. They build its option lists from saved settings
 * and switch its buttons by scan and timing. Each shot then runs in three steps: BeforeCapture
 * prepares folder preview items, strip pages or a merge page; CaptureM takes the picture with the
 * capture button off; AfterCapture queues the shot in WaitProcessList with its previews or pages
 * and starts the matching BackgroundWorker. Each worker drains the queue in capture order, taking
 * only shots with an entry in its own dictionary, and all three collections are guarded by locking
 * WaitProcessList. WriteLastSetting stores settings under the keys the Initialized methods read.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Print;
using SoltaRix.Services.SubCamera;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Static handlers of the document page (and of the photocopy and ID document pages, which are
    /// document pages with their own navigation). Settings are kept under "&lt;Navigation&gt;_..." keys.
    /// </summary>
    public class DocumentNavigationViewModelService
    {
        #region Option lists

        /// <summary>
        /// The choices the document page offers, as enum names in display order.
        /// </summary>
        private const string CroppingCollection = "None,Automatic,Multi,Custom";
        /// <summary>
        /// Turned into ScanOptionModels. InitializedScan falls back to the first option built from
        /// this list when nothing is saved and the page is not the ID document page.
        /// </summary>
        private const string ScanCollection = "Single,Multiple,ScanIdCard,TTS";
        /// <summary>
        /// Auto, TimingFive and TimingSeven start a timed run in StartAutoCaptureTiming. Manual
        /// takes one shot each time it is pressed.
        /// </summary>
        private const string TimingCollection = "Manual,Auto,TimingFive,TimingSeven";
        /// <summary>
        /// The chosen setting is published through ImageSettingChangedEventArg when the user picks
        /// another one.
        /// </summary>
        private const string ImageSettingCollection = "FullColor,BlackAndWhiteDocument";
        /// <summary>
        /// The chosen format decides, through FileHelper.CheckIsImage, whether a single scan saves
        /// each crop as an image or exports all crops into one file.
        /// </summary>
        private const string OutputFormatCollection = "JPG,PNG,BMP,TIF,PDF,PDF_Searchable,Word,Text,Excel";

        /// <summary>
        /// Settings keys are per page. For example the photocopy page reads and writes
        /// "Photocopy_Crop" while the document page uses "Document_Crop", so each document-like
        /// page keeps its own settings.
        /// </summary>
        private static string KeyPrefix(BaseNavigationViewModel vm)
        {
            return vm.Navigation.ToString() + "_";
        }

        #endregion

        #region Initialize

        /// <summary>
        /// Creates the two workers once per view model. Both are passed the view model as their
        /// argument, and their completion handlers restart them when shots were queued for them in
        /// the meantime.
        /// </summary>
        public static void InitializedModel(DocumentNavigationViewModel docVm)
        {
            docVm.InitModel();
            // Document pages offer manual cropping in the toolbar.
            docVm.ToolBarParameter.ManualCroppingVisibility = Visibility.Visible;

            docVm.SingleImageProcessThread = new BackgroundWorker();
            docVm.SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            docVm.SingleImageProcessThread.WorkerSupportsCancellation = true;

            docVm.PageImageProcessThread = new BackgroundWorker();
            docVm.PageImageProcessThread.DoWork += PageImageProcessThread_DoWork;
            docVm.PageImageProcessThread.WorkerSupportsCancellation = true;
            // Each runs again when a shot was queued for it while it was finishing.
            docVm.SingleImageProcessThread.RunWorkerCompleted += (s, args) => RunAgainWhenQueued(docVm, docVm.SingleImageProcessThread, docVm.WaitProcessPreviews);
            docVm.PageImageProcessThread.RunWorkerCompleted += (s, args) => RunAgainWhenQueued(docVm, docVm.PageImageProcessThread, docVm.WaitProcessPages);
        }

        public static void InitializedCropping(DocumentNavigationViewModel docVm)
        {
            docVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(CroppingCollection);
            // Configuration may adjust the automatic cropping choice in the option list before the
            // saved cropping is looked up in it.
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(docVm.CroppingOptionModels);
            docVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(docVm.CroppingOptionModels, KeyPrefix(docVm) + "Crop");
            // Whether edge fixing is available follows the loaded cropping, the same rule
            // SelectedCroppingChanged applies later.
            docVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(docVm.NavigationParameter.Cropping.CroppingMode);
        }

        public static void InitializedScan(DocumentNavigationViewModel docVm)
        {
            docVm.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, ScanEnum>(ScanCollection);
            // The saved scan is matched by name; with none saved the ID document page scans ID
            // cards and the others take the first choice.
            string savedScan = LastSettingHelper.ReadValue<string>(KeyPrefix(docVm) + "Scan");
            // Example: on the ID document page with nothing saved, savedScan matches no ScanMode,
            // so the second lookup returns the ScanIdCard option. On the document page that lookup
            // matches nothing, so the first option is taken.
            docVm.NavigationParameter.Scan = docVm.ScanOptionModels.FirstOrDefault(s => s.ScanMode.ToString() == savedScan)
                ?? docVm.ScanOptionModels.FirstOrDefault(s => docVm.Navigation == NavigationEnum.IDDocument && s.ScanMode == ScanEnum.ScanIdCard)
                ?? docVm.ScanOptionModels.FirstOrDefault();
            // ApplyScan sets the export button and the TTS flag for the loaded scan without
            // publishing any event.
            ApplyScan(docVm);
        }

        public static void InitializedTiming(DocumentNavigationViewModel docVm)
        {
            docVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(TimingCollection);
            docVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(docVm.TimingOptionModels, KeyPrefix(docVm) + "Timing");
            // Chooses between the capture button and the timing buttons for the loaded timing.
            ApplyTiming(docVm);
        }

        public static void InitailizedImageSetting(DocumentNavigationViewModel docVm)
        {
            docVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(ImageSettingCollection);
            docVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(docVm.ImageSettingOptionModels, KeyPrefix(docVm) + "Effect");
        }

        public static void InitailizedOutputFormat(DocumentNavigationViewModel docVm)
        {
            docVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(OutputFormatCollection);
            docVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(docVm.OutputFormatOptionModels, KeyPrefix(docVm) + "Output");
        }

        /// <summary>
        /// Name choices are built here rather than from a string list: serial number or date and
        /// time, each with its display key.
        /// </summary>
        public static void InitailizedNameFormat(DocumentNavigationViewModel docVm)
        {
            docVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            docVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            docVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            docVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(docVm.NameFormatOptionModels, KeyPrefix(docVm) + "Names");
        }

        public static void InitailizedPrefix(DocumentNavigationViewModel docVm)
        {
            docVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>(KeyPrefix(docVm) + "Prefix");
            // When no prefix has been saved, the default "IMG_" is used.
            if (string.IsNullOrEmpty(docVm.NavigationParameter.Prefix))
                docVm.NavigationParameter.Prefix = "IMG_";
            // Both flags are read under the same per-page keys that WriteLastSetting writes.
            docVm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(KeyPrefix(docVm) + "AutoRotate");
            docVm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(KeyPrefix(docVm) + "EdgeRestore");
        }

        #endregion

        #region Selection changed

        /// <summary>
        /// Runs both from the command binding and from the view model's override, which wraps
        /// itself as the parameter.
        /// </summary>
        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            DocumentNavigationViewModel docVm = obj.Parameter as DocumentNavigationViewModel;
            // Nothing is done before a cropping has been chosen, so the enable rule never sees a
            // null cropping.
            if (docVm == null || docVm.NavigationParameter.Cropping == null)
                return;
            // The cropping decides whether edge fixing can be chosen (not without cropping).
            docVm.EdgeRestoreIsEnable = IocContainer.Resolve<IOptionIsEnabled>().EdgeFixingIsEnabledByCropping(docVm.NavigationParameter.Cropping.CroppingMode);
            // Hot-key presets publish too: pressing one must set the video view to its cropping.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
            {
                Cropping = docVm.NavigationParameter.Cropping.CroppingMode
            });
        }

        /// <summary>
        /// Announces the chosen output format to listeners, with the view model as sender.
        /// </summary>
        public static void SelectedOutputFormat(EventCommandParameter obj)
        {
            DocumentNavigationViewModel docVm = obj.Parameter as DocumentNavigationViewModel;
            if (docVm == null || docVm.NavigationParameter.OutputFormat == null)
                return;
            EventAggregator<OutputFormatChangedEventArg>.Instance.Publish(docVm, new OutputFormatChangedEventArg()
            {
                OutputFormat = docVm.NavigationParameter.OutputFormat.OutputFormatMode
            });
        }

        public static void SelectedImageSettingChanged(EventCommandParameter obj)
        {
            DocumentNavigationViewModel docVm = obj.Parameter as DocumentNavigationViewModel;
            if (docVm == null || docVm.NavigationParameter.ImageSetting == null)
                return;
            EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(docVm, new ImageSettingChangedEventArg()
            {
                ImageSetting = docVm.NavigationParameter.ImageSetting.ImageSettingMode
            });
        }

        public static void SelectedScanChanged(EventCommandParameter obj)
        {
            DocumentNavigationViewModel docVm = obj.Parameter as DocumentNavigationViewModel;
            if (docVm == null || docVm.NavigationParameter.Scan == null)
                return;
            // ApplyScan runs first so the IsOpenTTS value published next already reflects the new
            // scan. For example, switching to TTS publishes IsOpen true and switching back
            // publishes false.
            ApplyScan(docVm);
            EventAggregator<IsOpenTTSChangedEventArg>.Instance.Publish(null, new IsOpenTTSChangedEventArg()
            {
                IsOpen = docVm.NavigationParameter.IsOpenTTS
            });
            // Listeners then receive the scan itself with the view model as sender, unlike the TTS
            // event, which is published with no sender.
            EventAggregator<ScanChangedEventArg>.Instance.Publish(docVm, new ScanChangedEventArg()
            {
                Scan = docVm.NavigationParameter.Scan.ScanMode
            });
        }

        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            DocumentNavigationViewModel docVm = obj.Parameter as DocumentNavigationViewModel;
            if (docVm == null || docVm.NavigationParameter.Timing == null)
                return;
            // Buttons are switched before listeners learn the new timing.
            ApplyTiming(docVm);
            EventAggregator<TimingChangedEventArg>.Instance.Publish(docVm, new TimingChangedEventArg()
            {
                Timing = docVm.NavigationParameter.Timing.TimingMode
            });
        }

        /// <summary>
        /// Scans that collect pages in the strip show the export button; the TTS scan reads the
        /// collected pages aloud.
        /// </summary>
        private static void ApplyScan(DocumentNavigationViewModel docVm)
        {
            // Example: Multiple, ScanIdCard and TTS all show the export button. Only Single hides
            // it, because its shots go straight into the folder.
            docVm.ExportVisibility = docVm.NavigationParameter.Scan.ScanMode != ScanEnum.Single ? Visibility.Visible : Visibility.Collapsed;
            docVm.NavigationParameter.IsOpenTTS = docVm.NavigationParameter.Scan.ScanMode == ScanEnum.TTS;
        }

        /// <summary>
        /// Manual timing shows the capture button, any other timing the timing buttons.
        /// </summary>
        private static void ApplyTiming(DocumentNavigationViewModel docVm)
        {
            // A missing timing counts as Manual, so the capture button is shown whenever the
            // timing buttons are not.
            if (docVm.NavigationParameter.Timing == null || docVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                docVm.TimingVisibility = Visibility.Collapsed;
                docVm.CaptureVisibility = Visibility.Visible;
            }
            else
            {
                docVm.TimingVisibility = Visibility.Visible;
                docVm.CaptureVisibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Capture commands

        /// <summary>
        /// Starts a capture with the page's navigation, parameters and toolbar state. A parameter
        /// that is not a document view model is ignored.
        /// </summary>
        public static void Capture(object obj)
        {
            DocumentNavigationViewModel docVm = obj as DocumentNavigationViewModel;
            if (docVm == null)
                return;
            docVm.ExcuteAction(docVm.Navigation, docVm.NavigationParameter, docVm.ToolBarParameter);
        }

        public static bool CanCapture(object arg)
        {
            DocumentNavigationViewModel docVm = arg as DocumentNavigationViewModel;
            // The button needs both this page's own flag, which is off from CaptureM until
            // AfterCapture ends, and the base class condition.
            return docVm != null && docVm.CaptrueButtonIsEnabled();
        }

        public static void StartTiming(object obj)
        {
            StartAutoCaptureTiming(obj as BaseNavigationViewModel);
        }

        public static bool CanStartTiming(object arg)
        {
            DocumentNavigationViewModel docVm = arg as DocumentNavigationViewModel;
            // Starting a timed run needs only the base condition, not the per-shot flag.
            return docVm != null && docVm.CaptureButtonCanIsEnable();
        }

        public static void StopTiming(object obj)
        {
            StopAutoCaptureTiming(obj as BaseNavigationViewModel);
        }

        public static bool CanStopTiming(object arg)
        {
            DocumentNavigationViewModel docVm = arg as DocumentNavigationViewModel;
            // A timed run is not stopped in the middle of a shot.
            return docVm != null && !docVm.Capturing;
        }

        public static void Export(object obj)
        {
            DocumentNavigationViewModel docVm = obj as DocumentNavigationViewModel;
            if (docVm == null)
                return;
            // The pages to export come from the base class and go out with the panel's current
            // settings.
            ExportPages(docVm, docVm.NavigationParameter, docVm.GetExportList());
        }

        public static bool CanExport(object arg)
        {
            DocumentNavigationViewModel docVm = arg as DocumentNavigationViewModel;
            if (docVm == null)
                return false;
            // Export waits until any timed run and any shot in progress have ended, and needs at
            // least one page.
            return !docVm.IsTiming && !docVm.Capturing && docVm.GetExportList().Count > 0;
        }

        /// <summary>
        /// Exports the pages into one file (or one image each) with the given settings.
        /// </summary>
        public static void ExportPages(DocumentNavigationViewModel docVm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            // Errors are logged and swallowed so a failed export leaves the panel usable. Called
            // both by the export command and by the strip's ExportAction, which passes its own
            // parameters.
            try
            {
                // An empty list returns before any service model is made.
                if (srcPathList.Count == 0)
                    return;
                ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(docVm.Navigation, navigationParameter, docVm.ToolBarParameter, string.Empty);
                // When UpdateServiceModel returns false the export stops without further action.
                if (!docVm.UpdateServiceModel(ref serviceModel))
                    return;
                serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                // The last argument passes navigationParameter.IsOpenTTS, so pages exported from a
                // TTS scan carry that flag into the export.
                ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, true,
                    ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance,
                    App.SoftwareModel.IsUseSingleOCR, true, navigationParameter.IsOpenTTS);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        #endregion

        #region Timing

        /// <summary>
        /// Starts timed capture: Auto captures when the page lies still, the five and seven second
        /// modes capture on the beat. Manual timing takes a single shot.
        /// </summary>
        public static void StartAutoCaptureTiming(BaseNavigationViewModel baseVm)
        {
            DocumentNavigationViewModel docVm = baseVm as DocumentNavigationViewModel;
            // A second start while a run is on is ignored.
            if (docVm == null || docVm.IsTiming)
                return;
            // Manual timing has no run: the request becomes a single Capture and IsTiming stays
            // false.
            if (docVm.NavigationParameter.Timing == null || docVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                Capture(docVm);
                return;
            }

            // IsTiming is set before publishing, so listeners and CanExport already see the run as
            // started.
            docVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
            {
                IsBegin = docVm.IsTiming
            });
            docVm.StartTimingIsVisble = false;
            docVm.StopTimingIsVisble = true;

            // Each tick from the video manager hands its current and total values to
            // ITimingCapture, together with this view model.
            AutoCaptureTimingFun callBack = (curValue, totalValue) =>
            {
                IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, docVm);
            };
            switch (docVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    docVm.VideoManager.StartAutoCaptureTiming(0, 3, callBack);
                    break;
                case TimingEnum.TimingSeven:
                    docVm.VideoManager.StartAutoCaptureTiming(1, 7, callBack);
                    break;
                case TimingEnum.TimingFive:
                    docVm.VideoManager.StartAutoCaptureTiming(1, 5, callBack);
                    break;
            }
        }

        /// <summary>
        /// Reachable from the stop command, the view model's Stop override and the timing state
        /// event, in any order.
        /// </summary>
        public static void StopAutoCaptureTiming(BaseNavigationViewModel baseVm)
        {
            DocumentNavigationViewModel docVm = baseVm as DocumentNavigationViewModel;
            try
            {
                // Repeated stop requests do nothing once the run has ended.
                if (docVm == null || !docVm.IsTiming)
                    return;
                docVm.IsTiming = false;
                // The timer is stopped through DeviceOpManager for the current device of the main
                // scene.
                DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);

                docVm.StartTimingIsVisble = true;
                docVm.StopTimingIsVisble = false;
                // Listeners get IsBegin false, and the strip's progress value is reset to 0 as the
                // run ends.
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
                {
                    IsBegin = docVm.IsTiming
                });
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg()
                {
                    ProcessValue = 0
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        #endregion

        #region Capture

        /// <summary>
        /// Prepares a shot for its scan: folder preview items for a single scan, new strip pages
        /// for a multiple or TTS scan, the current page of the merge pair for the two-sided scans.
        /// </summary>
        public static bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels, DocumentNavigationViewModel docVm)
        {
            // An exception is logged and gives false, the same result as a model refused by
            // UpdateServiceModel.
            try
            {
                if (!docVm.UpdateServiceModel(ref service))
                    return false;
                // Crop rectangles are set before the switch because the single and strip branches
                // make one entry per rectangle in CroppingModel.ListRect.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
                // A fresh list is made for each shot so AfterCapture takes only this shot's keys.
                // Strip and merge shots leave it empty.
                docVm.LastPreviewKeys = new List<string>();

                switch (service.ScanModel)
                {
                    case ScanEnum.Single:
                        CreateFolderPreviews(service, docVm.LastPreviewKeys);
                        if (docVm.ToolBarParameter.IsOpenSubCamera)
                            IocContainer.Resolve<ISubCameraCapture>().BeforeSingleCapture(service);
                        break;
                    case ScanEnum.Multiple:
                    case ScanEnum.TTS:
                        CreateStripPages(docVm, service, pageModels);
                        break;
                    // The default branch covers ScanIdCard and any other two-sided scan.
                    default:
                        CreateMergePage(docVm, service, pageModels);
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// One preview item per crop for images; one item for the final file otherwise.
        /// </summary>
        private static void CreateFolderPreviews(ServiceModel service, List<string> keys)
        {
            service.IsImage = FileHelper.CheckIsImage(service);
            if (!service.IsImage)
            {
                // A non-image format gets its final file path now, so its single preview item can
                // show that path while the file is being made.
                service.DstPath = PathHelper.GetFinalFilePath(service, false);
            }
            // Example: with three crop rectangles an image format adds three temp paths and three
            // preview items, while PDF adds three temp paths but only one preview item, for the
            // file that will hold all three pages.
            for (int i = 0; i < service.CroppingModel.ListRect.Count; i++)
            {
                service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.SrcPath));
                if (service.IsImage || i == 0)
                {
                    string key = PathHelper.GetItemKey();
                    keys.Add(key);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
                    {
                        IsImage = service.IsImage,
                        IsProcess = !service.IsImage,
                        ItemPath = service.IsImage ? null : service.DstPath,
                        ModelType = 1
                    });
                }
            }
        }

        /// <summary>
        /// One new strip page per crop of the shot (the e-mail page's shots too).
        /// </summary>
        internal static void CreateStripPages(BaseNavigationViewModel vm, ServiceModel service, List<BasePageModel> pageModels)
        {
            // Each page is announced to the strip at once, so it appears there before the picture
            // is taken.
            for (int i = 0; i < service.CroppingModel.ListRect.Count; i++)
            {
                MultiPageModel page = MultiPageFactory.CreateMultiPageWithExportAndProcessing();
                pageModels.Add(page);
                // Destination and display paths are added in step with pageModels, so index s of
                // each list belongs to the same page in ProcessStripShot.
                service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                service.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(service.Navigation, service.ChildPath));
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(vm, new TempFileCollectionChangedEventArgs { FileModel = page });
            }
        }

        /// <summary>
        /// The shot fills the current page of the merge pair (the first empty one when none is
        /// current).
        /// </summary>
        private static void CreateMergePage(DocumentNavigationViewModel docVm, ServiceModel service, List<BasePageModel> pageModels)
        {
            ObservableCollection<MergePageModel> mergePages = docVm.TempFileParameter.MergeFileCollection;
            if (mergePages.Count == 0)
            {
                // A pair starts as its two sides, shown as placeholders: the front, then the back.
                foreach (string side in new[] { ShopConsts.MergePageTypeA, ShopConsts.MergePageTypeB })
                {
                    MergePageModel sidePage = MergePageFactory.CreateMergePage();
                    sidePage.FileInfo.Path = side;
                    mergePages.Add(sidePage);
                }
                // A fresh pair has no current page, so the lookup below picks the first empty
                // side.
                docVm.TempFileParameter.MergeCurrentFile = null;
            }
            // Example: once the front is filled, MoveToNextMergePage makes the back current. A
            // current page is reused even when it already holds a picture.
            MergePageModel page = docVm.TempFileParameter.MergeCurrentFile ?? mergePages.FirstOrDefault(p => IsEmptyMergePage(p));
            // When no page is current and none is empty, a new page is appended.
            if (page == null)
            {
                page = MergePageFactory.CreateMergePage();
                mergePages.Add(page);
            }
            // Marked as processing now; ProcessStripShot, or AfterCapture when there is no
            // picture, clears the flag.
            page.IsProcessing = true;
            pageModels.Add(page);
            // The page's merge pages are kept in the "Merge" folder of its process folder, where
            // RecoverTempFileService reads them back after a crash.
            service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, string.IsNullOrEmpty(service.ChildPath) ? "Merge" : service.ChildPath));
            service.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(service.Navigation, service.ChildPath));
        }

        private static bool IsEmptyMergePage(MergePageModel page)
        {
            // A page is empty when it has no path or still holds one of the two side markers set
            // when the pair was made.
            return string.IsNullOrEmpty(page.FileInfo.Path) || page.FileInfo.Path == ShopConsts.MergePageTypeA || page.FileInfo.Path == ShopConsts.MergePageTypeB;
        }

        /// <summary>
        /// Takes the picture; the capture button stays off until AfterCapture.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, DocumentNavigationViewModel docVm)
        {
            // The flag is set on the UI thread before the picture is taken, so the button cannot
            // start a second shot meanwhile.
            ApplicationHelper.Invoke(() =>
            {
                docVm.CaptureButtonIsEnable = false;
            });
            bool isCaptured = docVm.VideoManager.CaptureM(serviceModel.SrcPath, docVm.VideoManager.MainDeviceScene.CurrentDevice);
            // The sub-camera shot is taken only after the main picture succeeded, and only for
            // single scans.
            if (isCaptured && serviceModel.ScanModel == ScanEnum.Single && docVm.ToolBarParameter.IsOpenSubCamera)
            {
                docVm.VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
            }
            return isCaptured;
        }

        /// <summary>
        /// Queues the shot for its worker, or takes back what BeforeCapture showed when there is
        /// no picture. The capture button comes back in every case.
        /// </summary>
        public static void AfterCapture(ServiceModel service, List<BasePageModel> pageModels, DocumentNavigationViewModel docVm)
        {
            // The keys are read before anything else because the next BeforeCapture replaces
            // LastPreviewKeys with a new list.
            List<string> previewKeys = docVm.LastPreviewKeys;
            try
            {
                // A null service means there is no picture. The preview items are removed and the
                // pages marked finished, so nothing stays in processing.
                if (service == null)
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        foreach (string key in previewKeys)
                        {
                            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(key));
                        }
                        foreach (BasePageModel page in pageModels)
                        {
                            page.IsProcessing = false;
                            page.IsProcessComplate = true;
                        }
                    });
                    return;
                }

                bool isSingle = service.ScanModel == ScanEnum.Single;
                ApplicationHelper.Invoke(() =>
                {
                    // The shot and its previews or pages are added under one lock, so a worker
                    // never finds the shot without its dictionary entry.
                    lock (docVm.WaitProcessList)
                    {
                        docVm.WaitProcessList.Add(service);
                        if (isSingle)
                            docVm.WaitProcessPreviews.Add(service, previewKeys);
                        else
                            docVm.WaitProcessPages.Add(service, new List<BasePageModel>(pageModels));
                    }
                    // A running worker picks the new shot up from the queue.
                    BackgroundWorker worker = isSingle ? docVm.SingleImageProcessThread : docVm.PageImageProcessThread;
                    // Only an idle worker is started. A shot added while the worker is finishing
                    // is caught by RunAgainWhenQueued.
                    if (!worker.IsBusy)
                    {
                        docVm.IsImageProcess = true;
                        worker.RunWorkerAsync(docVm);
                    }
                });

                if (isSingle && docVm.ToolBarParameter.IsOpenSubCamera)
                {
                    IocContainer.Resolve<ISubCameraCapture>().AfterCapture(service);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // BeginInvoke queues the re-enable after UI work already posted, and the requery
                // makes CanCapture and CanExport be checked again.
                ApplicationHelper.BeginInvoke(() =>
                {
                    docVm.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// Runs a worker again when a shot for it was queued while it was finishing.
        /// </summary>
        private static void RunAgainWhenQueued<T>(DocumentNavigationViewModel docVm, BackgroundWorker worker, Dictionary<ServiceModel, T> dictionary)
        {
            // Example: a single shot queued after the worker's last TakeNext but before completion
            // is found here by its WaitProcessPreviews entry, and the worker restarts. Nothing
            // happens while the application is closing, or when AfterCapture has already restarted
            // the worker.
            lock (docVm.WaitProcessList)
            {
                if (!docVm.WaitProcessList.Any(s => dictionary.ContainsKey(s)) || CommoMainViewModelService.SoftClosing || worker.IsBusy)
                    return;
            }
            docVm.IsImageProcess = true;
            worker.RunWorkerAsync(docVm);
        }

        /// <summary>
        /// The next queued shot whose pages (or previews) are in dictionary, or null.
        /// </summary>
        private static ServiceModel TakeNext<T>(DocumentNavigationViewModel docVm, Dictionary<ServiceModel, T> dictionary)
        {
            // Shots are checked in capture order. Shots for the other worker are passed over
            // because they have no entry in this dictionary.
            lock (docVm.WaitProcessList)
            {
                ServiceModel next = docVm.WaitProcessList.FirstOrDefault(s => dictionary.ContainsKey(s));
                if (next != null)
                    docVm.WaitProcessList.Remove(next);
                return next;
            }
        }

        /// <summary>
        /// Single scan: crops, processes and saves each shot into the folder under its final name;
        /// a non-image format is exported from the processed pages. The photocopy page prints
        /// what it saved.
        /// </summary>
        private static void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            DocumentNavigationViewModel docVm = e.Argument as DocumentNavigationViewModel;
            ServiceModel serviceModel;
            // The loop ends when no shot is queued for this worker or the application is closing.
            while ((serviceModel = TakeNext(docVm, docVm.WaitProcessPreviews)) != null && !CommoMainViewModelService.SoftClosing)
            {
                List<string> keys;
                lock (docVm.WaitProcessList)
                {
                    // This is the list AfterCapture stored. For a non-image format it holds one
                    // key.
                    keys = docVm.WaitProcessPreviews[serviceModel];
                }
                List<string> printPaths = new List<string>();
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel,
                        docVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                        docVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);

                    for (int i = 0; i < serviceModel.DstList.Count; i++)
                    {
                        // The i < keys.Count checks keep a shot with more processed images than
                        // preview items from indexing past the keys.
                        if (serviceModel.IsImage && i < keys.Count)
                        {
                            string key = keys[i];
                            ApplicationHelper.Invoke(() =>
                            {
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(key));
                            });
                        }

                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i);

                        if (serviceModel.IsImage)
                        {
                            // Each image gets its final name now, and the first one's base name is
                            // stored on the model as MultiCroppingFileName.
                            string newPath = PathHelper.GetFinalFilePath(serviceModel, false);
                            if (i == 0)
                                serviceModel.MultiCroppingFileName = System.IO.Path.GetFileNameWithoutExtension(newPath);
                            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(
                                serviceModel.DstList[i], newPath,
                                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                            printPaths.Add(newPath);
                            if (i < keys.Count)
                            {
                                string key = keys[i];
                                ApplicationHelper.Invoke(() =>
                                {
                                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(key) { ItemPath = newPath });
                                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(key, true));
                                });
                            }
                        }
                        else
                        {
                            // Non-image formats save each processed page to its temp path for the
                            // export step below.
                            ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);
                        }
                    }

                    if (!serviceModel.IsImage)
                    {
                        // The processed pages go into the one file named in BeforeCapture; the
                        // photocopy page prints it when the export reports back.
                        ServiceModel exportModel = serviceModel;
                        ApplicationHelper.Invoke(() =>
                        {
                            // Take(DstList.Count) limits the export to the temp paths of the
                            // processed pages, out of the one path per crop added in
                            // BeforeCapture.
                            ExportApplictionHelper.Instance.Export(exportModel.DstPathList.Take(exportModel.DstList.Count).ToList(), exportModel, true,
                                ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance,
                                App.SoftwareModel.IsUseSingleOCR, true, false);
                            foreach (string key in keys)
                            {
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(key, false));
                            }
                        });
                    }
                    else if (docVm.Navigation == NavigationEnum.Photocopy && printPaths.Count > 0)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            IocContainer.Resolve<IPrint>().Print(printPaths);
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Runs even when processing failed, so the shot's preview entry never outlives
                    // it.
                    lock (docVm.WaitProcessList)
                    {
                        docVm.WaitProcessPreviews.Remove(serviceModel);
                    }
                    // The loop variable is copied because the next loop test reassigns
                    // serviceModel while the task may still be running.
                    ServiceModel done = serviceModel;
                    // Registering the source, disposing and clearing memory run off the worker, so
                    // the next shot starts at once.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(done.SrcPath);
                        done.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }
            // Reached when the queue is empty; RunAgainWhenQueued may still start the worker again
            // afterwards.
            ApplicationHelper.Invoke(() =>
            {
                docVm.IsImageProcess = false;
                CommandManager.InvalidateRequerySuggested();
            });
        }

        /// <summary>
        /// Strip scans: crops and processes each shot into its strip pages; a filled page of a
        /// merge pair moves the pair on to its other page.
        /// </summary>
        private static void PageImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            DocumentNavigationViewModel docVm = e.Argument as DocumentNavigationViewModel;
            ServiceModel serviceModel;
            while ((serviceModel = TakeNext(docVm, docVm.WaitProcessPages)) != null && !CommoMainViewModelService.SoftClosing)
            {
                List<BasePageModel> pageModels;
                lock (docVm.WaitProcessList)
                {
                    // Unlike the single worker, the pages are taken and the entry removed at once
                    // under one lock.
                    pageModels = docVm.WaitProcessPages[serviceModel];
                    docVm.WaitProcessPages.Remove(serviceModel);
                }
                ProcessStripShot(serviceModel, pageModels, docVm.VideoManager);
                ApplicationHelper.Invoke(() =>
                {
                    // Only merge pages move the pair on; strip pages of multiple and TTS scans are
                    // skipped here.
                    foreach (MergePageModel mergePage in pageModels.OfType<MergePageModel>())
                    {
                        MoveToNextMergePage(docVm, mergePage);
                    }
                });
            }
            // No requery here, because ProcessStripShot already requeries after each shot.
            ApplicationHelper.Invoke(() =>
            {
                docVm.IsImageProcess = false;
            });
        }

        /// <summary>
        /// Crops and processes one shot into its strip pages, ends the pages and frees the shot
        /// (the e-mail page's worker too).
        /// </summary>
        internal static void ProcessStripShot(ServiceModel serviceModel, List<BasePageModel> pageModels, VideoManagerViewModel videoManager)
        {
            try
            {
                serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                // A failed load skips processing, but the finally block still ends the pages and
                // frees the shot.
                if (serviceModel.Src != IntPtr.Zero)
                {
                    List<ImageInfoModel> imageResult = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel,
                        videoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                        videoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);

                    // Example: three processed images for two pages handles two, and the third
                    // image is not saved.
                    int count = Math.Min(serviceModel.DstList.Count, pageModels.Count);
                    for (int s = 0; s < count; s++)
                    {
                        BasePageModel page = pageModels[s];
                        // Each page has its own try, so one failing page does not stop the others.
                        try
                        {
                            // Points are copied only when BeforeProcess returned a result for this
                            // index.
                            if (imageResult != null && imageResult.Count > s)
                                PointHelper.CopyPointFromImageInfoModel(page, imageResult[s]);
                            IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, s, 0);
                            ImageProcessHelper.SaveImage(serviceModel.DstPathList[s], serviceModel.DstList[s], serviceModel.xDPI, serviceModel.yDPI);
                            IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(page, serviceModel, serviceModel.DstPathList[s]);
                        }
                        catch (Exception processException)
                        {
                            LogHelper.LogError(processException);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Every page is marked finished, whether or not it was processed.
                ApplicationHelper.Invoke(() =>
                {
                    foreach (BasePageModel page in pageModels)
                    {
                        page.IsProcessing = false;
                        page.IsProcessComplate = true;
                    }
                    CommandManager.InvalidateRequerySuggested();
                });
                // serviceModel is a parameter here, so the task captures a value that does not
                // change.
                Task.Factory.StartNew(() =>
                {
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                    serviceModel.Dispose();
                    User32Helper.ClearMemory();
                });
            }
        }

        /// <summary>
        /// After one page of a merge pair is filled the next shot goes to the other one.
        /// </summary>
        private static void MoveToNextMergePage(DocumentNavigationViewModel docVm, MergePageModel filledPage)
        {
            ObservableCollection<MergePageModel> mergePages = docVm.TempFileParameter.MergeFileCollection;
            int index = mergePages.IndexOf(filledPage);
            // A page no longer in the collection leaves the current page as it is.
            if (index < 0 || mergePages.Count == 0)
                return;
            // Example: with the front at index 0 and the back at 1, filling the front makes the
            // back current and filling the back wraps round to the front. A third page at index 2
            // also wraps to 0.
            docVm.TempFileParameter.MergeCurrentFile = mergePages[(index + 1) % mergePages.Count];
        }

        /// <summary>
        /// Drops deleted shots that are still waiting for processing.
        /// </summary>
        public static void DeleteImageFormWaitProcess(DocumentNavigationViewModel docVm, List<string> deletePaths)
        {
            // Matching is by source path. Shots already taken by a worker are no longer in the
            // list and are not touched.
            lock (docVm.WaitProcessList)
            {
                // ToList makes a copy so the list can be changed while the loop runs.
                foreach (ServiceModel serviceModel in docVm.WaitProcessList.Where(s => deletePaths.Contains(s.SrcPath)).ToList())
                {
                    docVm.WaitProcessList.Remove(serviceModel);
                    docVm.WaitProcessPreviews.Remove(serviceModel);
                    docVm.WaitProcessPages.Remove(serviceModel);
                    // A dropped shot leaves the shots in processing.
                    SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                }
            }
        }

        #endregion

        #region Write last setting

        /// <summary>
        /// Saves the settings of the document page in the navigation list.
        /// </summary>
        public static void WriteLastSetting()
        {
            // Writes only the document page's settings; the overload accepts any document-page
            // navigation.
            WriteLastSetting(NavigationEnum.Document);
        }

        /// <summary>
        /// Saves the settings of the navigation's page (a document page) under "&lt;Navigation&gt;_" keys,
        /// the ones the Initialized methods read.
        /// </summary>
        internal static void WriteLastSetting(NavigationEnum navigation)
        {
            // First throws when no view model has that navigation, and the as cast gives null for
            // one that is not a document view model.
            DocumentNavigationViewModel docVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NavigationViewModels
                .First(s => s.Navigation == navigation) as DocumentNavigationViewModel;
            string prefix = KeyPrefix(docVm);
            // Every chosen option is dereferenced here, so each must be set before settings are
            // written.
            LastSettingHelper.WriteValue(prefix + "Crop", docVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue(prefix + "Effect", docVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue(prefix + "Output", docVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue(prefix + "Prefix", docVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue(prefix + "Names", docVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue(prefix + "Timing", docVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue(prefix + "Scan", docVm.NavigationParameter.Scan.ScanMode);
            LastSettingHelper.WriteValue(prefix + "AutoRotate", docVm.NavigationParameter.AutoRotate);
            LastSettingHelper.WriteValue(prefix + "EdgeRestore", docVm.NavigationParameter.EdgeRestore);
            LastSettingHelper.WriteValue(prefix + "Path", docVm.FolderParameter.CurrentFolderPath);
            // Watermark and sub-camera settings are written under the same prefix.
            docVm.WriteWatermarkAndSubCamera(prefix);
        }

        #endregion
    }
}
