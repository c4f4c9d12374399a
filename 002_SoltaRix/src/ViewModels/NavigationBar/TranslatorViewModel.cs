/*
 * Drives the translator page of the navigation bar. It exposes bindable captions, visibility flags
 * and option lists, restores and saves the page's last settings, and sends picked or
 * camera-pointed words to the translation service, which opens a translation window. A capture
 * passes through BeforeCapture, CaptureM and AfterCapture. BeforeCapture forces JPG output with
 * automatic cropping and adds one placeholder folder item per cropped rectangle, keyed by the
 * source path in a static map. AfterCapture moves that entry onto a static queue guarded by a lock
 * on the path list, and a BackgroundWorker drains the queue, writing each cropped image and
 * updating its folder item through published events. The preview option switches the page between
 * camera and imported-picture modes, which decides whether the capture button or the save button
 * is shown.
 */
namespace SoltaRix.ViewModels.NavigationBar
{
    using SoltaRix.Enums;
    using SoltaRix.Enums.NavigationBar;
    using SoltaRix.EventHandlers;
    using SoltaRix.EventHandlers.Folder;
    using SoltaRix.EventHandlers.Navigation;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.CmImage;
    using SoltaRix.Models.Navigation;
    using SoltaRix.Models.NavigationBar;
    using SoltaRix.Models.Services;
    using SoltaRix.Models.SubWindows;
    using SoltaRix.Services.Navigation;
    using SoltaRix.Services.VisualizerNavigation;
    using SoltaRix.ViewModels.Services;
    using SoltaRix.ViewModels.SubWindows;
    using SoltaRix.ViewModels.VideoManager;
    using SoltaRix.Views.SubWindows;
    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// The capture queues below are static, so every instance of this view model shares them, while
    /// the worker, the page parameters and the bindable state belong to each instance.
    /// </summary>
    public class TranslatorViewModel : BaseNavigationViewModel
    {
        #region Property

        /// <summary>
        /// This caption and the other caption strings below are filled from the current language
        /// package in RegisterLanguageHandle.
        /// </summary>
        private string freezeText;

        public string FreezeText
        {
            get
            {
                return this.freezeText;
            }

            set
            {
                this.freezeText = value;
                this.RaisePropertyChanged("FreezeText");
            }
        }

        private string unFreezeText;

        public string UnFreezeText
        {
            get
            {
                return this.unFreezeText;
            }

            set
            {
                this.unFreezeText = value;
                this.RaisePropertyChanged("UnFreezeText");
            }
        }

        /// <summary>
        /// Starts visible with UnFreezeBtnVisible collapsed; Freeze and UnFreeze always set the two
        /// flags opposite each other.
        /// </summary>
        private Visibility freezeBtnVisible = Visibility.Visible;

        public Visibility FreezeBtnVisible
        {
            get
            {
                return this.freezeBtnVisible;
            }

            set
            {
                this.freezeBtnVisible = value;
                this.RaisePropertyChanged("FreezeBtnVisible");
            }
        }

        private Visibility unFreezeBtnVisible = Visibility.Collapsed;

        public Visibility UnFreezeBtnVisible
        {
            get
            {
                return this.unFreezeBtnVisible;
            }

            set
            {
                this.unFreezeBtnVisible = value;
                this.RaisePropertyChanged("UnFreezeBtnVisible");
            }
        }

        private bool isSaveEnabled;

        public bool IsSaveEnabled
        {
            get
            {
                return this.isSaveEnabled;
            }

            set
            {
                this.isSaveEnabled = value;
                this.RaisePropertyChanged("IsSaveEnabled");
            }
        }

        /// <summary>
        /// ChangPreviewOption sets this flag and SaveBtnVisible opposite each other: capture shows
        /// in camera preview, save shows in picture preview.
        /// </summary>
        private Visibility captureBtnVisible = Visibility.Visible;

        public Visibility CaptureBtnVisible
        {
            get
            {
                return this.captureBtnVisible;
            }

            set
            {
                this.captureBtnVisible = value;
                this.RaisePropertyChanged("CaptureBtnVisible");
            }
        }

        private Visibility saveBtnVisible = Visibility.Collapsed;

        public Visibility SaveBtnVisible
        {
            get
            {
                return this.saveBtnVisible;
            }

            set
            {
                this.saveBtnVisible = value;
                this.RaisePropertyChanged("SaveBtnVisible");
            }
        }

        /// <summary>
        /// Set true by ChangPreviewOption in picture preview and false in camera preview.
        /// </summary>
        private bool isEnableSaveRect;

        public bool IsEnableSaveRect
        {
            get
            {
                return this.isEnableSaveRect;
            }

            set
            {
                this.isEnableSaveRect = value;
                this.RaisePropertyChanged("IsEnableSaveRect");
            }
        }

        private string keepMarksTextName;

        public string KeepMarksTextName
        {
            get
            {
                return this.keepMarksTextName;
            }

            set
            {
                this.keepMarksTextName = value;
                this.RaisePropertyChanged("KeepMarksTextName");
            }
        }

        private string playAudioTextName;

        public string PlayAudioTextName
        {
            get
            {
                return this.playAudioTextName;
            }

            set
            {
                this.playAudioTextName = value;
                this.RaisePropertyChanged("PlayAudioTextName");
            }
        }

        private string dictionaryTextName;

        public string DictionaryTextName
        {
            get
            {
                return this.dictionaryTextName;
            }

            set
            {
                this.dictionaryTextName = value;
                this.RaisePropertyChanged("DictionaryTextName");
            }
        }

        private string previewTextName;

        public string PreviewTextName
        {
            get
            {
                return this.previewTextName;
            }

            set
            {
                this.previewTextName = value;
                this.RaisePropertyChanged("PreviewTextName");
            }
        }

        private string triggerTextName;

        public string TriggerTextName
        {
            get
            {
                return this.triggerTextName;
            }

            set
            {
                this.triggerTextName = value;
                this.RaisePropertyChanged("TriggerTextName");
            }
        }

        private string outputTextName;

        public string OutputTextName
        {
            get
            {
                return this.outputTextName;
            }

            set
            {
                this.outputTextName = value;
                this.RaisePropertyChanged("OutputTextName");
            }
        }

        private string inputTextName;

        public string InputTextName
        {
            get
            {
                return this.inputTextName;
            }

            set
            {
                this.inputTextName = value;
                this.RaisePropertyChanged("InputTextName");
            }
        }

        /// <summary>
        /// Replaced in InitLanguages by the result of its own FigTransLanguage.GetLanuages call;
        /// the destination list gets a separate call, and the current selections are looked up in
        /// each list by NCode.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<FigTransLanguage> srcFigTransLanguages = new System.Collections.ObjectModel.ObservableCollection<FigTransLanguage>();

        public System.Collections.ObjectModel.ObservableCollection<FigTransLanguage> SrcFigTransLanguages
        {
            get
            {
                return this.srcFigTransLanguages;
            }

            set
            {
                this.srcFigTransLanguages = value;
                this.RaisePropertyChanged("SrcFigTransLanguages");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<FigTransLanguage> destFigTransLanguages = new System.Collections.ObjectModel.ObservableCollection<FigTransLanguage>();

        public System.Collections.ObjectModel.ObservableCollection<FigTransLanguage> DestFigTransLanguages
        {
            get
            {
                return this.destFigTransLanguages;
            }

            set
            {
                this.destFigTransLanguages = value;
                this.RaisePropertyChanged("DestFigTransLanguages");
            }
        }

        /// <summary>
        /// Built in InitSelectWords from App.SoftwareModel.SelectWordTypeList;
        /// RegisterLanguageHandle refreshes the display names through UpdateOptionDisplayName.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<SelectWordOptionModel> selectWordTypes = new System.Collections.ObjectModel.ObservableCollection<SelectWordOptionModel>();

        public System.Collections.ObjectModel.ObservableCollection<SelectWordOptionModel> SelectWordTypes
        {
            get
            {
                return this.selectWordTypes;
            }

            set
            {
                this.selectWordTypes = value;
                this.RaisePropertyChanged("SelectWordTypes");
            }
        }

        /// <summary>
        /// Built in InitPreviewTypes; the chosen entry decides between camera and picture preview
        /// in ChangPreviewOption.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TranslatorPreviewOptionModel> previewOptionModels = new System.Collections.ObjectModel.ObservableCollection<TranslatorPreviewOptionModel>();

        public System.Collections.ObjectModel.ObservableCollection<TranslatorPreviewOptionModel> PreviewOptionModels
        {
            get
            {
                return this.previewOptionModels;
            }

            set
            {
                this.previewOptionModels = value;
                this.RaisePropertyChanged("PreviewOptionModels");
            }
        }

        /// <summary>
        /// Built in InitDictionary from App.SoftwareModel.TranslatorDictionaryList; its display
        /// names are refreshed on a language change like the other option lists.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<TranslatorDictionaryOptionModel> dictionarys = new System.Collections.ObjectModel.ObservableCollection<TranslatorDictionaryOptionModel>();

        public System.Collections.ObjectModel.ObservableCollection<TranslatorDictionaryOptionModel> Dictionarys
        {
            get
            {
                return this.dictionarys;
            }

            set
            {
                this.dictionarys = value;
                this.RaisePropertyChanged("Dictionarys");
            }
        }

        private string fullScreenName;

        public string FullScreenName
        {
            get
            {
                return this.fullScreenName;
            }

            set
            {
                this.fullScreenName = value;
                this.RaisePropertyChanged("FullScreenName");
            }
        }

        private string captureButtonText;

        public string CaptureButtonText
        {
            get
            {
                return this.captureButtonText;
            }

            set
            {
                this.captureButtonText = value;
                this.RaisePropertyChanged("CaptureButtonText");
            }
        }

        /// <summary>
        /// Holds the page's current choices: languages, word-pick mode, preview, dictionary, naming
        /// mode, prefix, start number and the audio and mask flags. InitializedAttribute creates it
        /// before the Init methods, because each of them writes its restored selection into it.
        /// </summary>
        private TranslatorParameterModel translatorParameterModel;

        public TranslatorParameterModel TranslatorParameterModel
        {
            get
            {
                return this.translatorParameterModel;
            }

            set
            {
                this.translatorParameterModel = value;
                this.RaisePropertyChanged("TranslatorParameterModel");
            }
        }

        /// <summary>
        /// Cleared by CaptureM when a capture starts and by the worker while it processes an item;
        /// set back in AfterCapture's finally block and after each item the worker finishes.
        /// </summary>
        private bool captureButtonIsEnable = true;

        public bool CaptureButtonIsEnable
        {
            get
            {
                return this.captureButtonIsEnable;
            }

            set
            {
                this.captureButtonIsEnable = value;
                this.RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        /// <summary>
        /// Visible only while naming by number. NameFormatChanged keeps it in step, and
        /// InitailizedNameFormat sets it at start.
        /// </summary>
        private Visibility fileNamePanelVisible = Visibility.Collapsed;

        public Visibility FileNamePanelVisible
        {
            get
            {
                return this.fileNamePanelVisible;
            }

            set
            {
                this.fileNamePanelVisible = value;
                this.RaisePropertyChanged("FileNamePanelVisible");
            }
        }

        private string fileNameText;

        public string FileNameText
        {
            get
            {
                return this.fileNameText;
            }

            set
            {
                this.fileNameText = value;
                this.RaisePropertyChanged("FileNameText");
            }
        }

        private string saveText;

        public string SaveText
        {
            get
            {
                return this.saveText;
            }

            set
            {
                this.saveText = value;
                this.RaisePropertyChanged("SaveText");
            }
        }

        private string CurrentWorkFolderPath { get; set; }

        /// <summary>
        /// The camera's pointed-word callback, kept here so the native side never calls a
        /// collected delegate.
        /// </summary>
        private readonly callbackFingleTranslate figTransCallBack = FigTranslateSvc.Instance.AutoFigTransCallBack;

        /// <summary>
        /// Guards the one-time delayed setup in Loaded; it is set on the first load and never reset
        /// in this class.
        /// </summary>
        private bool isLoaded { get; set; }

        #endregion Property

        #region Command

        /// <summary>
        /// Gets or sets the full screen command.
        /// </summary>
        public ICommand FullScreenCommand { get; set; }

        /// <summary>
        /// Gets or sets the capture command.
        /// </summary>
        public ICommand CaptureCommand { get; set; }

        /// <summary>
        /// Gets or sets the loaded command.
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// Gets or sets the select word type changed command.
        /// </summary>
        public ICommand SelectWordTypeChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the source language changed command.
        /// </summary>
        public ICommand SrcLanguageChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the destination language changed command.
        /// </summary>
        public ICommand DestLanguageChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the preview option changed command.
        /// </summary>
        public ICommand PreviewOptionChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the name format changed command.
        /// </summary>
        public ICommand NameFormatChangedCommand { get; set; }

        /// <summary>
        /// Gets or sets the play audio click command.
        /// </summary>
        public ICommand PlayAudioClickCommand { get; set; }

        /// <summary>
        /// Gets or sets the Save command.
        /// </summary>
        public ICommand SaveCommand { get; set; }

        /// <summary>
        /// Gets or sets the freeze command.
        /// </summary>
        public ICommand FreezeCommand { get; set; }

        /// <summary>
        /// Gets or sets the unfreeze command.
        /// </summary>
        public ICommand UnFreezeCommand { get; set; }

        /// <summary>
        /// Gets or sets the play animate command.
        /// </summary>
        public ICommand PlayAnimateCommand { get; set; }

        /// <summary>
        /// Created in InitializedAttribute. It is started by AfterCapture and by its own
        /// RunWorkerCompleted handler, both times under the lock on folderWaitProcessPath and only
        /// when it is not busy.
        /// </summary>
        private BackgroundWorker FolderImageProcessThread;

        /// <summary>
        /// Maps a capture's source path to the folder item keys BeforeCapture created for its
        /// cropped rectangles, in rectangle order. AfterCapture moves the entry onto the wait queue
        /// and removes it here. Dictionary.Add throws if the same path is added again while its
        /// entry is still present.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();
        /// <summary>
        /// First-in, first-out list of source paths waiting for the worker; this instance is also
        /// the lock object for both queue collections.
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Pairs each queued ServiceModel with its folder item keys; the worker finds the entry
        /// whose SrcPath matches the head of the path list and removes it in its finally block.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();

        #endregion Command

        #region AfterCapture

        public override void AfterCapture(ServiceModel service, List<SoltaRix.Models.TempFile.BasePageModel> pageModelList)
        {
            try
            {
                // FirstOrDefault over a dictionary yields a default KeyValuePair with a null Key
                // when nothing matches, which the next line treats as a capture BeforeCapture
                // prepared no items for.
                var folderItem = folderView_ItemList.FirstOrDefault(o => o.Key == service.SrcPath);

                if (string.IsNullOrEmpty(folderItem.Key)) return;

                // Both collections are filled inside one lock, the same lock the worker reads them
                // under, so the worker never sees a queued path without its image entry.
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    // Add throws ArgumentException if an equal key is already queued; the catch
                    // below logs it, and the folder entry is then not removed.
                    folderWaitProcessImage.Add(service, folderItem.Value);

                    // If the worker is already running, this capture is only queued. The running
                    // loop or its restart picks it up.
                    if (!this.FolderImageProcessThread.IsBusy)
                    {
                        // RunWorkerAsync throws if the worker is already running, which is why it
                        // is only called after the IsBusy check.
                        FolderImageProcessThread.RunWorkerAsync(this);
                    }
                }

                // Runs outside the lock; by now the key list is also held in
                // folderWaitProcessImage, so only the lookup map entry is dropped.
                folderView_ItemList.Remove(folderItem.Key);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs on success, on early return and on error, so the capture button always
                // comes back after a capture attempt. CommandManager.InvalidateRequerySuggested
                // makes WPF re-query CanExecute, so CaptureCommand's check sees the new flag.
                ApplicationHelper.BeginInvoke(() =>
                {
                    this.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        #endregion AfterCapture

        #region BeforeCapture

        /// <summary>
        /// Prepares a capture before CaptureM runs. Returning false stops the capture when
        /// UpdateServiceModel fails. With number naming, PathHelper's counter is first set to the
        /// page's start number, which the worker keeps in step after each written file.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<SoltaRix.Models.TempFile.BasePageModel> pageModelList)
        {
            // 更新ToolBarParameter
            if (!this.UpdateServiceModel(ref service)) return false;

            // 当参数设置为自动按照数字命名
            if (this.TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                // 文件从设置的数字开始
                PathHelper.SetFileNo(this.TranslatorParameterModel.FileNameFormatNo);
            }
            // Whatever UpdateServiceModel filled in, translator captures are written as JPG with
            // automatic cropping.
            service.OutputInfo.OutputFormat = OutputFormatEnum.JPG;
            service.CroppingModel.Cropping = CroppingEnum.Automatic;

            // Collects one folder item key per rectangle, in the same order as the destination
            // paths added below.
            List<string> folderItemKey = new List<string>();
            // 记录当前输出格式
            OutputFormatEnum oriOutputFormat = service.OutputInfo.OutputFormat;
            // ListRect is read after this call. Each rectangle in it gets one destination path and
            // one folder item, so an empty list stores an empty key list for the source path.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);

            // oriOutputFormat is read after OutputFormat was set to JPG above, so this branch runs
            // for every capture that gets this far.
            if (oriOutputFormat == OutputFormatEnum.JPG)
            {
                foreach (MRectR dr in service.CroppingModel.ListRect)
                {
                    // Index i of DstPathList, ListRect and folderItemKey all belong to the same
                    // rectangle. For example, with two rectangles the worker later loops i = 0 and
                    // 1, pairing DstList[0] with folderList[0] and DstList[1] with folderList[1].
                    string dstPath = SoltaRix.Helpers.PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                    service.DstPathList.Add(dstPath);

                    string folderKey = SoltaRix.Helpers.PathHelper.GetItemKey();
                    folderItemKey.Add(folderKey);

                    // Publishes a placeholder image item under the new key so the folder view can
                    // list it before processing; the worker later publishes begin, update and end
                    // events with the same key.
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderKey)
                    {
                        IsImage = true,
                        ModelType = 1
                    });
                }

                // Keyed by the source path that AfterCapture looks up after CaptureM writes the
                // picture there; Add throws if that path is already in the map.
                folderView_ItemList.Add(service.SrcPath, folderItemKey);
            }

            return true;
        }

        #endregion BeforeCapture

        #region CaptureM

        /// <summary>
        /// Disables the capture button synchronously through ApplicationHelper.Invoke, then
        /// captures from the main device scene's current device and returns whether that succeeded.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<SoltaRix.Models.TempFile.BasePageModel> pageModelList)
        {
            ApplicationHelper.Invoke(() =>
            {
                this.CaptureButtonIsEnable = false;
            });
            // The picture is written to serviceModel.SrcPath, which is the path BeforeCapture used
            // as the folder map key and the path AfterCapture looks up.
            bool isSuccessed = this.VideoManager.CaptureM(serviceModel.SrcPath, this.VideoManager.MainDeviceScene.CurrentDevice);
            return isSuccessed;
        }

        #endregion CaptureM

        #region Override Method

        /// <summary>
        /// Override this method to init MVVM model.
        /// </summary>
        protected override void InitializedAttribute()
        {
            this.Navigation = SoltaRix.Enums.NavigationEnum.Translator;
            this.InitModel();
            // Must exist before the Init calls below, since each of them stores its current
            // selection in this model.
            this.TranslatorParameterModel = new TranslatorParameterModel();

            // Each Init method builds its option list and restores the last selection from
            // LastSettingHelper under the same key WriteLastSetting saves it with.
            this.InitDictionary();
            this.InitPreviewTypes();
            this.InitLanguages();
            this.InitSelectWords();
            this.InitailizedNameFormat();

            // Restores the plain values WriteLastSetting saves under the same keys; the start
            // number is kept as a string.
            this.TranslatorParameterModel.Prefix = LastSettingHelper.ReadValue<string>("Translator_Prefix");
            this.TranslatorParameterModel.FileNameFormatNo = LastSettingHelper.ReadValue<string>("Translator_NameNo");
            this.TranslatorParameterModel.IsPlayAudio = LastSettingHelper.ReadValue<bool>("Translator_IsPlayAudio");
            this.TranslatorParameterModel.IsSaveMasks = LastSettingHelper.ReadValue<bool>("Translator_IsSaveMasks");
            // Words are picked on this page's video view, except in full screen.
            this.VideoParameter.IsFigTrans = true;

            // AfterCapture starts the worker whenever it is idle; it runs again when a capture was
            // queued while it was finishing. Both starts are checked under the queue's lock.
            this.FolderImageProcessThread = new BackgroundWorker();
            this.FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            // Needed because DoWork calls CancelAsync at its end, and BackgroundWorker throws
            // InvalidOperationException from CancelAsync when cancellation support is off.
            this.FolderImageProcessThread.WorkerSupportsCancellation = true;
            this.FolderImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                lock (folderWaitProcessPath)
                {
                    // The IsBusy check keeps RunWorkerAsync from throwing if the worker has
                    // already been started again; no restart happens once SoftClosing is set.
                    if (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing && !FolderImageProcessThread.IsBusy)
                        FolderImageProcessThread.RunWorkerAsync(this);
                }
            };
            this.GroupTypes.Add(NavigationGroupType.EducationModel);
        }

        /// <summary>
        /// Override this method to init command.
        /// </summary>
        protected override void InitializedCommand()
        {
            this.FullScreenCommand = new DelegateCommand<object>(this.FullScreen);
            // Capture, Save and Freeze carry CanExecute checks; the capture check also fails
            // whenever the command parameter is null.
            this.CaptureCommand = new DelegateCommand<object>(this.Capture, this.ButtonCanCaptrue);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(this.Loaded);
            this.SelectWordTypeChangedCommand = new DelegateCommand<EventCommandParameter>(this.SelectWordTypeChanged);
            this.SrcLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(this.SrcLanguageChanged);
            this.DestLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(this.DestLanguageChanged);
            this.PreviewOptionChangedCommand = new DelegateCommand<EventCommandParameter>(this.PreviewOptionChanged);
            this.NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(this.NameFormatChanged);
            this.PlayAudioClickCommand = new DelegateCommand<object>(this.PlayAudioClick);
            // Save is allowed only while mask saving is on and the service holds at least one
            // picked rectangle.
            this.SaveCommand = new DelegateCommand<object>(this.Save, this.CanSave);
            this.FreezeCommand = new DelegateCommand<object>(this.Freeze, this.CanFreeze);
            this.UnFreezeCommand = new DelegateCommand<object>(this.UnFreeze);
            this.PlayAnimateCommand = new DelegateCommand<EventCommandParameter>(this.PlayAnimate);
            // The words the camera reports as pointed at are shown in a translation window.
            FigTranslateSvc.Instance.AutoFigTransResultHanle += this.AutoFigTransResult;
            // Save draws the marks of the words picked on the imported picture into a new file.
            EventAggregator<SaveFigTransRectsEventArg>.Instance.Event += (s, e) => FigTranslateSvc.Instance.SaveRects(this.VideoParameter.ImagePath,
                PathHelper.CreateFileFullPath(this.FolderParameter.CurrentFolderPath, this.TranslatorParameterModel.Prefix, this.TranslatorParameterModel.NameFormat.NameFormatMode, OutputFormatEnum.JPG, null, true));
        }

        /// <summary>
        /// Translates the part of the picture picked on the video view in a translation window: it
        /// opens with the recognised text and shows the translation; when nothing is recognised the
        /// service says so and the window is closed.
        /// </summary>
        public void FigTranslate(string imagePath, bool isPlayAudio)
        {
            // A new view model and window are made for every request, so several translation
            // windows can be open at once.
            FigTransViewModel vm = new FigTransViewModel();
            FigTransWin transWin = new FigTransWin();
            transWin.DataContext = vm;
            transWin.Owner = Application.Current.MainWindow;
            // The window is owned by the main window, so it stays above it and minimises with it.
            // It is shown from the recognition callback rather than here; the translation callback
            // fills in the result, and vm.CloseEndTimer is passed as the third callback.
            FigTranslateSvc.Instance.FigTranslate(imagePath, this.Navigation, isPlayAudio, content =>
            {
                vm.ShowOCRResult(content);
                transWin.Show();
            }, (content, res, jsonContent, resModel, isHasAudio) =>
            {
                // JsonContent is set before ShowResult, in the same order AutoFigTransResult uses.
                vm.JsonContent = jsonContent;
                vm.ShowResult(content, res, resModel, isHasAudio);
            }, vm.CloseEndTimer);
        }

        /// <summary>
        /// Shows a pointed word the service translated, as the new-word book shows a saved one;
        /// its reply is kept so the window can add the word to the new-word book.
        /// </summary>
        private void AutoFigTransResult(object sender, AutoFigTransResultEventArg e)
        {
            FigTransViewModel vm = new FigTransViewModel();
            FigTransWin transWin = new FigTransWin();
            transWin.DataContext = vm;
            transWin.Owner = Application.Current.MainWindow;
            // The service's reply model is serialised with Json.NET so the window gets it as a
            // JSON string, the form FigTranslate's translation callback supplies.
            vm.JsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(e.ResModel);
            // Audio follows the page's play-audio setting at the moment the word arrives.
            vm.ShowResult(e.Content, e.Res, e.ResModel, this.TranslatorParameterModel.IsPlayAudio);
            transWin.Show();
        }

        /// <summary>
        /// Passes true to PauseDevice where Freeze passes false; the buttons swap back even when
        /// there is no main device scene.
        /// </summary>
        private void UnFreeze(object e)
        {
            if (this.VideoManager.MainDeviceScene != null)
            {
                DeviceOpManager.PauseDevice(this.VideoManager.MainDeviceScene, true);
            }
            FreezeBtnVisible = Visibility.Visible;
            UnFreezeBtnVisible = Visibility.Collapsed;
        }

        /// <summary>
        /// Passes false to PauseDevice and shows the unfreeze button; without a main device scene
        /// only the buttons change.
        /// </summary>
        private void Freeze(object e)
        {
            if (this.VideoManager.MainDeviceScene != null)
            {
                DeviceOpManager.PauseDevice(this.VideoManager.MainDeviceScene, false);
            }
            FreezeBtnVisible = Visibility.Collapsed;
            UnFreezeBtnVisible = Visibility.Visible;
        }

        /// <summary>
        /// Uses the same availability check as the capture button, without ButtonCanCaptrue's
        /// null-parameter rule.
        /// </summary>
        public bool CanFreeze(object e)
        {
            return this.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// 拍照按钮是否可用
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        public bool ButtonCanCaptrue(object arg)
        {
            // A null command parameter disables capture whatever the device state.
            if (arg == null)
            {
                return false;
            }

            return this.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// 是否可以保存
        /// </summary>
        /// <returns>可以/不可以</returns>
        private bool CanSave(object e)
        {
            // For example, mask saving on with three picked rectangles gives true; mask saving
            // off, or a null or empty rectangle list, gives false.
            if (TranslatorParameterModel.IsSaveMasks && FigTranslateSvc.Instance.mRectRs != null && FigTranslateSvc.Instance.mRectRs.Count > 0)
            {
                return true;
            }

            return false;
        }
        private void Save(object e)
        {
            // Publishes with null sender and arguments; the handler this class subscribes in
            // InitializedCommand builds the target path and calls SaveRects.
            EventAggregator<SaveFigTransRectsEventArg>.Instance.Publish(null, null);
        }

        /// <summary>
        /// Plays the audio click.
        /// </summary>
        /// <param name="e">The EventCommandParameter.</param>
        private void PlayAudioClick(object e)
        {
            // Copies the page's play-audio flag to the shared video view model, which Loaded also
            // sets once on the first load.
            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.IsPlayAudio = this.TranslatorParameterModel.IsPlayAudio;
        }

        /// <summary>
        /// Saves the page's choices under the keys the Init methods and InitializedAttribute read
        /// back. Each current selection must be non-null here, because its code or mode property is
        /// read. It also stores the new-word book file name from the main view model and the
        /// current folder path.
        /// </summary>
        public void WriteLastSetting()
        {
            LastSettingHelper.WriteValue("Translator_SrcLanguage", this.TranslatorParameterModel.SrcCurrentLanguage.NCode);
            LastSettingHelper.WriteValue("Translator_DestLanguage", this.TranslatorParameterModel.DestCurrentLanguage.NCode);
            LastSettingHelper.WriteValue("Translator_NameFormat", this.TranslatorParameterModel.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Translator_SelectWordModel", this.TranslatorParameterModel.CurrentSelectWordType.SelectWordModel);
            LastSettingHelper.WriteValue("Translator_PreviewModel", this.TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel);
            LastSettingHelper.WriteValue("Translator_Dictionary", this.TranslatorParameterModel.CurrentDictionary.TranslatorDictionary);
            LastSettingHelper.WriteValue("Translator_Prefix", this.TranslatorParameterModel.Prefix);
            LastSettingHelper.WriteValue("Translator_NameNo", this.TranslatorParameterModel.FileNameFormatNo);
            LastSettingHelper.WriteValue("Translator_IsPlayAudio", this.TranslatorParameterModel.IsPlayAudio);
            LastSettingHelper.WriteValue("Translator_IsSaveMasks", this.TranslatorParameterModel.IsSaveMasks);
            string newWordTxtName = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NewWordViewModel.NewWordTxtName;
            LastSettingHelper.WriteValue("Translator_NewWordTxtName", newWordTxtName);
            LastSettingHelper.WriteValue("Translator_Path", FolderParameter.CurrentFolderPath);
        }

        private void FullScreen(object obj)
        {
            // Clicked again in full screen, the page goes back to the normal display.
            if (ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.DisplayType == SoltarixDisplayType.FullScreen)
            {
                // This method only turns IsFigTrans on or off and publishes the display type it
                // wants; whoever handles TranslatorFullEventArg makes the actual switch.
                ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.IsFigTrans = true;
                EventAggregator<TranslatorFullEventArg>.Instance.Publish(this, new TranslatorFullEventArg() { DisplayType = SoltarixDisplayType.Normal });
                return;
            }

            ViewModelLocator.GetInstance().VideoViewModel.VideoParameter.IsFigTrans = false;
            EventAggregator<TranslatorFullEventArg>.Instance.Publish(this, new TranslatorFullEventArg()
            {
                DisplayType = SoltarixDisplayType.FullScreen,
            });
        }

        /// <summary>
        /// 命名方式改变
        /// </summary>
        /// <param name="parameter">The EventCommandParameter.</param>
        private void NameFormatChanged(EventCommandParameter parameter)
        {
            // Only number naming needs the start-number panel; date-time naming hides it.
            if (this.TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                this.FileNamePanelVisible = Visibility.Visible;
            }
            else
            {
                this.FileNamePanelVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sets the type of the preview option.
        /// </summary>
        /// <param name="type">The type.</param>
        internal void SetPreviewOptionType(TranslatorPreviewEnum type)
        {
            // FirstOrDefault yields null when no option has this type, and ChangPreviewOption
            // reads it at once, so the type must be one of PreviewOptionModels. Unlike
            // PreviewOptionChanged, this does not reset the camera view's scale and size.
            this.TranslatorParameterModel.CurrentPreviewOptionModel =
                this.PreviewOptionModels.FirstOrDefault(o => o.TranslatorPreviewModel == type);
            this.ChangPreviewOption();
        }

        /// <summary>
        /// Writes into the shared video and folder view models, so their display state follows the
        /// preview choice that was last applied here.
        /// </summary>
        private void ChangPreviewOption()
        {
            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            FolderViewModel folderVm = ViewModelLocator.GetInstance().FolderViewModel;
            if (this.TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                videoVm.VideoParameter.IsImageModel = true;
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                folderVm.ImportVisible = Visibility.Visible;
                IsEnableSaveRect = true;
                CaptureBtnVisible = Visibility.Collapsed;
                SaveBtnVisible = Visibility.Visible;
            }
            else
            {
                videoVm.VideoParameter.IsImageModel = false;
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Visible;
                folderVm.ImportVisible = Visibility.Collapsed;
                CaptureBtnVisible = Visibility.Visible;
                SaveBtnVisible = Visibility.Collapsed;
                IsEnableSaveRect = false;
            }

            // In picture mode with no image loaded yet, the add-image tip is shown and hit-testing
            // on the main view is turned off; in every other case hit-testing is on and the tip is
            // hidden.
            if (string.IsNullOrEmpty(videoVm.VideoParameter.ImagePath) && this.TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                videoVm.VideoParameter.IsAddImageTipVisible = true;
                videoVm.VideoParameter.IsMainHiTestVisible = false;
            }
            else
            {
                videoVm.VideoParameter.IsAddImageTipVisible = false;
                videoVm.VideoParameter.IsMainHiTestVisible = true;
            }
        }

        /// <summary>
        /// 预览方式改变
        /// </summary>
        /// <param name="parameter">The EventCommandParameter.</param>
        private void PreviewOptionChanged(EventCommandParameter parameter)
        {
            this.ChangPreviewOption();
            // Switching to camera resets zoom and rotation and sizes the view to the current
            // preview resolution: a 1920 by 1080 preview sets OriginalWidth 1920 and
            // OriginalHeight 1080. The reset is skipped when the manager, its scene or the
            // resolution is null.
            if (TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Camera)//相机才调用此方法
            {
                var videoMgr = ViewModelLocator.GetInstance().VideoManagerViewModel;
                if (videoMgr != null && videoMgr.MainDeviceScene != null && videoMgr.MainDeviceScene.CurrentPreviewResolution != null)
                {
                    VideoViewModel vv = ViewModelLocator.GetInstance().VideoViewModel;
                    vv.Scale = 0;
                    vv.Rotate = 0;
                    vv.OriginalWidth = videoMgr.MainDeviceScene.CurrentPreviewResolution.Width;
                    vv.OriginalHeight = videoMgr.MainDeviceScene.CurrentPreviewResolution.Height;
                }
            }
        }

        /// <summary>
        /// 目标语言改变
        /// </summary>
        /// <param name="parameter">The EventCommandParameter.</param>
        private void DestLanguageChanged(EventCommandParameter parameter)
        {
            // The service keeps its own language choice, so each change is pushed to it;
            // InitLanguages pushes the restored languages at start.
            FigTranslateSvc.Instance.DestLanguage = this.TranslatorParameterModel.DestCurrentLanguage;
        }

        /// <summary>
        /// 源语言改变
        /// </summary>
        /// <param name="parameter">The EventCommandParameter.</param>
        private void SrcLanguageChanged(EventCommandParameter parameter)
        {
            // Same as the destination case; without this push, the service would keep translating
            // from the previous source language.
            FigTranslateSvc.Instance.SrcLanguage = this.TranslatorParameterModel.SrcCurrentLanguage;
        }

        /// <summary>
        /// 取词方式改变
        /// </summary>
        /// <param name="parameter">The EventCommandParameter.</param>
        private void SelectWordTypeChanged(EventCommandParameter parameter)
        {
            // The new mode is broadcast rather than set directly; Loaded also writes it straight
            // into the video parameter once, on the first load.
            EventAggregator<SelectWordTypeChangedEventArg>.Instance.Publish(this, new SelectWordTypeChangedEventArg()
            {
                SelectWordType = this.TranslatorParameterModel.CurrentSelectWordType.SelectWordModel,
            });
        }

        private void PlayAnimate(EventCommandParameter parameter)
        {
            // Shows the tutorial modally on request, whereas ShowAnimate shows it with
            // ShowSpecifyTime(13).
            var animateWindow = this.CreateAnimatedWindow();

            animateWindow.ShowDialog();
        }

        /// <summary>
        /// 显示动画教程
        /// </summary>
        private void ShowAnimate()
        {
            // Key_IsTranslatorLoaded reads 0 until the first automatic showing writes "1";
            // Key_IsShowTranslatorTutorial decides whether later loads show it.
            int isLoaded = LastSettingHelper.ReadValue<int>("Key_IsTranslatorLoaded");
            int index = LastSettingHelper.ReadValue<int>("Key_IsShowTranslatorTutorial");
            BookNavigationViewModel tmpVM = ViewModelLocator.GetInstance().BookNavigtionViewModel;

            // First visit: the tutorial is shown whatever the second setting holds, and the option
            // to stop automatic opening is enabled only when that setting is 0.
            if (isLoaded == 0)
            {
                var translatorAnimateVM = ViewModelLocator.GetInstance().TranslatorAnimatedTutorial;
                translatorAnimateVM.NotAutoOpenVideoIsEnabled = index == 0;

                LastSettingHelper.WriteValue("Key_IsTranslatorLoaded", "1");
                var animateWindow = this.CreateAnimatedWindow();
                animateWindow.ShowSpecifyTime(13);
            }
            else
            {
                // Later visits show the tutorial only when the setting is 1; any other value,
                // including the default 0, skips it.
                if (index == 1)
                {
                    var animateWindow = this.CreateAnimatedWindow();
                    animateWindow.ShowSpecifyTime(13);
                }
            }
        }

        /// <summary>
        /// Runs on every page load: it forces automatic cropping, sets the A3/A4 switch and toolbar
        /// visibility, and registers the pointed-word callback, while the audio, word-pick, preview
        /// and tutorial setup runs only once.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            // Broadcast so the rest of the program switches to automatic cropping, matching what
            // BeforeCapture forces for each capture.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
            {
                Cropping = CroppingEnum.Automatic,
            });

            var videoVm = ViewModelLocator.GetInstance().VideoViewModel;

            // Picture preview has no use for the A3/A4 switch on the video view, so it is hidden
            // there and shown for the camera.
            if (this.TranslatorParameterModel.CurrentPreviewOptionModel.TranslatorPreviewModel == TranslatorPreviewEnum.Picture)
            {
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
            }
            else
            {
                videoVm.VideoParameter.A3A4ImageVisible = Visibility.Visible;
            }

            // First load only: after a one-second delay, the dispatcher applies the audio and
            // word-pick settings, the preview mode and possibly the tutorial.
            if (!this.isLoaded)
            {
                this.isLoaded = true;
                //懒加载
                Task.Factory.StartNew(() =>
                {
                    // The wait happens on a task thread, so the UI thread stays free during the
                    // delay; the work itself is marshalled back through the dispatcher.
                    System.Threading.Thread.Sleep(1000);
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            videoVm.VideoParameter.IsPlayAudio = this.TranslatorParameterModel.IsPlayAudio;
                            videoVm.VideoParameter.SelectWordType = this.TranslatorParameterModel.CurrentSelectWordType.SelectWordModel;

                            this.ChangPreviewOption();
                            this.ShowAnimate();
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex.StackTrace);
                        }
                    }));
                });
            }

            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;

            // A camera that reports pointed words hands them to the translation service.
            if (this.VideoManager != null && this.VideoManager.IsCanFigTrans())
            {
                ViewModelLocator.GetInstance().IVideoManagerService.SetFigTransCallBack(this.VideoManager.MainDeviceScene.CurrentDevice, this.figTransCallBack);
            }

            //toolbar
            ToolBarParameter.LightCtrlVisible = Visibility.Collapsed;
            ToolBarParameter.WatermarkVisibility = Visibility.Collapsed;
            ToolBarParameter.ManualCroppingVisibility = Visibility.Collapsed;
            ToolBarParameter.LeftRotateVisibility = Visibility.Collapsed;
            ToolBarParameter.RightRotateVisibility = Visibility.Collapsed;
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Sizes the tutorial to three quarters of the preview resolution times the status bar
        /// scale: a 1920 by 1080 preview at scale 1 gives 1440 by 810. Without a video manager it
        /// uses 500 by 400.
        /// </summary>
        private TranslatorAnimatedDialog CreateAnimatedWindow()
        {
            TranslatorAnimatedDialog animateVideoWindow = new TranslatorAnimatedDialog()
            {
                Owner = Application.Current.MainWindow,
            };

            // Every tutorial window gets the same tutorial view model from ViewModelLocator, so
            // settings such as NotAutoOpenVideoIsEnabled carry over between windows.
            animateVideoWindow.DataContext = ViewModelLocator.GetInstance().TranslatorAnimatedTutorial;
            if (this.VideoManager != null)
            {
                double width = this.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width;
                double height = this.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height;
                StatusBarViewModel sbVM = ViewModelLocator.GetInstance().StatusBarViewModel;
                animateVideoWindow.Width = sbVM.Scale * width * 0.75;
                animateVideoWindow.Height = sbVM.Scale * height * 0.75;
            }
            else
            {
                animateVideoWindow.Width = 500;
                animateVideoWindow.Height = 400;
            }

            return animateVideoWindow;
        }

        /// <summary>
        /// Re-reads every caption and refreshes the display names of the four option lists from the
        /// current language package; the name-format caption comes from LanguageSetHelper using
        /// App.SoftwareModel.NamedByText.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            this.CaptureButtonText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
            this.FullScreenName = LanguageHelper.CurrentPackage[GenericKey.Key_FullScreen];
            this.InputTextName = LanguageHelper.CurrentPackage["Key_Translator_InputTextName"];
            this.OutputTextName = LanguageHelper.CurrentPackage["Key_Translator_OutputTextName"];
            this.KeepMarksTextName = LanguageHelper.CurrentPackage["Key_Translator_KeepMarksTextName"];
            this.PlayAudioTextName = LanguageHelper.CurrentPackage["Key_Translator_PlayAudioTextName"];
            this.DictionaryTextName = LanguageHelper.CurrentPackage["Key_Translator_DictionaryTextName"];
            this.PreviewTextName = LanguageHelper.CurrentPackage["Key_Translator_PreviewTextName"];
            this.TriggerTextName = LanguageHelper.CurrentPackage["Key_Translator_TriggerTextName"];
            this.UpdateOptionDisplayName(this.Dictionarys);
            this.UpdateOptionDisplayName(this.PreviewOptionModels);
            this.UpdateOptionDisplayName(this.SelectWordTypes);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);
            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.FileNameText = LanguageHelper.CurrentPackage["Key_Translator_FileNameText"];
            this.SaveText = LanguageHelper.CurrentPackage["SAVEKEY"];
            this.FreezeText = LanguageHelper.CurrentPackage["Key_Translator_FreezeText"];
            this.UnFreezeText = LanguageHelper.CurrentPackage["Key_Translator_UnFreezeText"];
        }

        /// <summary>
        /// Custom capture handle.
        /// </summary>
        /// <param name="obj">The sender object.</param>
        private void Capture(object obj)
        {
            this.ExcuteAction(this.Navigation, this.TranslatorParameterModel, this.ToolBarParameter, null);
        }

        /// <summary>
        /// Drains the queue until it is empty or the program is closing. Each item's source is
        /// loaded and scaled through INavigationBeforeProcess, then each cropped image is
        /// processed, written to its final path and reported to the folder view.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                this.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> kv;

                kv = new KeyValuePair<ServiceModel, List<string>>();
                lock (folderWaitProcessPath)
                {
                    // The head path and its image entry are read under the same lock AfterCapture
                    // adds them under; the image entry stays in the dictionary until the finally
                    // block below.
                    kv = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0) folderWaitProcessPath.RemoveAt(0);
                }

                ServiceModel service = kv.Key;
                List<string> folderList = kv.Value;

                // Disables the capture button while this item is processed; the finally block
                // turns it back on after the item.
                ApplicationHelper.Invoke(() =>
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        this.CaptureButtonIsEnable = false;
                    });

                    CommandManager.InvalidateRequerySuggested();
                });

                try
                {
                    // Loads the captured file; IntPtr.Zero means the load failed, and then the
                    // scaling step is skipped while the per-image loop still runs.
                    service.Src = CmImageHelper.mcvLoadImage(service.SrcPath, 0, 0);

                    //图片统一伸缩
                    if (service.Src != IntPtr.Zero)
                    {
                        // Every loaded source goes through the same 1920 by 1080 step before its
                        // cropped images are handled.
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(service, 1920, 1080, false);
                    }

                    // i walks the destination paths BeforeCapture created, and folderList[i] is
                    // the folder key made for the same rectangle.
                    for (int i = 0; i < service.DstPathList.Count; i++)
                    {
                        // folder is declared inside the loop body, so each closure below captures
                        // its own key and not the last one.
                        string folder = folderList[i];
                        ApplicationHelper.Invoke(() =>
                        {
                            EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folder));
                        });

                        // DstList[i], which the output step below writes, is read after this call
                        // for the same index.
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(service, i, 0);

                        // Number naming is passed as a flag when that mode is chosen; otherwise
                        // the final path is built for date-time naming.
                        string newPath = PathHelper.GetFinalFilePath(service, this.TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number, false);

                        IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(service.DstList[i], newPath, service.OutputInfo.OutputFormat, service.xDPI, service.yDPI);

                        ApplicationHelper.Invoke(() =>
                        {
                            var np = newPath;
                            EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folder)
                            {
                                ItemPath = np
                            });
                            EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folder, true));

                            // Keeps the page's start number in step with PathHelper's counter
                            // after each file, so the next BeforeCapture sets the counter to where
                            // this one stopped.
                            this.TranslatorParameterModel.FileNameFormatNo = SoltaRix.Helpers.PathHelper.GetFileNoStr();
                        });
                    }
                }
                catch (Exception ex)
                {
                    // An error ends this item's remaining images but not the loop; the next queued
                    // item still runs.
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Removed under the lock so that this removal never overlaps AfterCapture
                    // adding to the same dictionary.
                    lock (folderWaitProcessPath) folderWaitProcessImage.Remove(service);

                    // Registers the source file, disposes the model and clears memory on a
                    // separate task, so the loop can move on to the next item straight away.
                    Task.Factory.StartNew(() =>
                    {
                        SoltaRix.Helpers.SaveImageHelper.AddSaveImage(service.SrcPath);
                        service.Dispose();
                        User32Helper.ClearMemory();
                    });

                    ApplicationHelper.Invoke(() =>
                    {
                        this.CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }

            this.IsImageProcess = false;
            // Sets the worker's cancellation flag as DoWork ends; with WorkerSupportsCancellation
            // on, this call does not throw.
            this.FolderImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Writes one processed image to newPath and reports it to the folder view. It ends the
        /// item with false, and it skips the update event when the path is empty and the end event
        /// when the key is empty.
        /// </summary>
        private void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

            ApplicationHelper.Invoke(() =>
            {
                if (!string.IsNullOrEmpty(newPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey)
                    {
                        ItemPath = newPath
                    });
                }

                if (!string.IsNullOrEmpty(folderKey))
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKey, false));
                }
            });
        }

        /// <summary>
        /// Initializeds the dictionary.
        /// </summary>
        private void InitDictionary()
        {
            this.Dictionarys = ContextMenuHelper.GetContextMenuCollection<TranslatorDictionaryOptionModel, TranslatorDictionaryEnum>
                (App.SoftwareModel.TranslatorDictionaryList);
            // The selection is restored by matching the saved Translator_Dictionary value in the
            // freshly built list.
            this.TranslatorParameterModel.CurrentDictionary =
                NavigationHelper.GetDictionaryOptionModelByKey(this.Dictionarys, "Translator_Dictionary");
        }

        /// <summary>
        /// Initializeds the preview types.
        /// </summary>
        private void InitPreviewTypes()
        {
            this.PreviewOptionModels =
                ContextMenuHelper.GetContextMenuCollection<TranslatorPreviewOptionModel, TranslatorPreviewEnum>(
                    App.SoftwareModel.TranslatorPreviewTypeList);
            // The restored preview choice is what Loaded and ChangPreviewOption later read to pick
            // camera or picture mode.
            this.TranslatorParameterModel.CurrentPreviewOptionModel =
                NavigationHelper.GetPreViewOptionModelByKey(this.PreviewOptionModels, "Translator_PreviewModel");
        }

        /// <summary>
        /// Initializeds the select words.
        /// </summary>
        private void InitSelectWords()
        {
            this.SelectWordTypes = ContextMenuHelper.GetContextMenuCollection<SelectWordOptionModel, SelectWordEnum>(
                App.SoftwareModel.SelectWordTypeList);
            // The restored word-pick mode is copied into the video parameter on the first load and
            // broadcast on later changes.
            this.TranslatorParameterModel.CurrentSelectWordType =
                NavigationHelper.GetTransSelectWordModelByKey(this.SelectWordTypes, "Translator_SelectWordModel");
        }

        /// <summary>
        /// Initializeds the languages.
        /// </summary>
        private void InitLanguages()
        {
            this.SrcFigTransLanguages = FigTransLanguage.GetLanuages();
            string srcKey = LastSettingHelper.ReadValue<string>("Translator_SrcLanguage");
            // With no saved setting, the source language defaults to "en" and the target to "zh";
            // FirstOrDefault gives null if a saved code is not in the list.
            srcKey = string.IsNullOrEmpty(srcKey) ? "en" : srcKey;
            this.TranslatorParameterModel.SrcCurrentLanguage =
                this.SrcFigTransLanguages.FirstOrDefault(o => o.NCode == srcKey);

            this.DestFigTransLanguages = FigTransLanguage.GetLanuages();
            string destKey = LastSettingHelper.ReadValue<string>("Translator_DestLanguage");
            destKey = string.IsNullOrEmpty(destKey) ? "zh" : destKey;
            this.TranslatorParameterModel.DestCurrentLanguage =
                this.DestFigTransLanguages.FirstOrDefault(o => o.NCode == destKey);

            // Pushes the restored pair to the translation service so it matches the page before
            // any language-change command runs.
            FigTranslateSvc.Instance.SrcLanguage = this.TranslatorParameterModel.SrcCurrentLanguage;
            FigTranslateSvc.Instance.DestLanguage = this.TranslatorParameterModel.DestCurrentLanguage;
        }

        /// <summary>
        /// Initializeds the name format.
        /// </summary>
        private void InitailizedNameFormat()
        {
            // Two fixed options, number and date-time; the saved Translator_NameFormat value picks
            // one of them.
            this.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>();

            this.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            this.NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"
            });

            this.TranslatorParameterModel.NameFormat = NavigationHelper.GetNameFormatOptionByKey(this.NameFormatOptionModels, "Translator_NameFormat");

            // Only the visible case is set here; the Collapsed default covers date-time naming.
            if (this.TranslatorParameterModel.NameFormat.NameFormatMode == NameFormatEnum.Number)
            {
                this.FileNamePanelVisible = Visibility.Visible;
            }
        }
        #endregion Override Method
    }
}
