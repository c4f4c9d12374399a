using SoltaRix.Enums;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.ViewModels.SubViewModels;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Base of every navigation page. It holds the parameter objects the main window hands to the
    /// video, toolbar, folder and temp-file views, the option lists the pages share, and the
    /// capture template: ExcuteAction builds a service model, runs BeforeCapture on the calling
    /// thread, then CaptureM and AfterCapture on a worker. A failed capture reaches AfterCapture
    /// with a null service model, so the page can remove what BeforeCapture prepared.
    /// </summary>
    public abstract class BaseNavigationViewModel : BaseViewModel, IFunction
    {
        #region member

        /// <summary>
        /// TTS output formats taken out of OutputFormatOptionModels while the device cannot speak.
        /// </summary>
        private readonly List<OutputFormatOptionModel> hiddenTTSOutputFormats = new List<OutputFormatOptionModel>();

        #endregion

        #region attribute

        #region parameter

        private NavigationEnum navigation;
        /// <summary>
        /// Which page this is.
        /// </summary>
        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        private NavigationParameterModel navigationParameter = new NavigationParameterModel();
        /// <summary>
        /// The page's capture settings (cropping, image setting, output format, naming...).
        /// </summary>
        public NavigationParameterModel NavigationParameter
        {
            get { return navigationParameter; }
            set
            {
                navigationParameter = value;
                RaisePropertyChanged("NavigationParameter");
            }
        }

        private VideoParameterModel videoParameter = new VideoParameterModel();
        /// <summary>
        /// Preview sizes and overlays of this page.
        /// </summary>
        public VideoParameterModel VideoParameter
        {
            get { return videoParameter; }
            set
            {
                videoParameter = value;
                RaisePropertyChanged("VideoParameter");
            }
        }

        private FolderParameterModel folderParameter = new FolderParameterModel();
        /// <summary>
        /// The folder this page saves to.
        /// </summary>
        public FolderParameterModel FolderParameter
        {
            get { return folderParameter; }
            set
            {
                folderParameter = value;
                RaisePropertyChanged("FolderParameter");
            }
        }

        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();
        /// <summary>
        /// Toolbar state of this page; InitModel ties it to the page.
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        private TempFileParameterModel tempFileParameter = new TempFileParameterModel();
        /// <summary>
        /// The captured pages waiting in the temp-file strip; InitModel ties it to the page.
        /// </summary>
        public TempFileParameterModel TempFileParameter
        {
            get { return tempFileParameter; }
            set
            {
                tempFileParameter = value;
                RaisePropertyChanged("TempFileParameter");
            }
        }

        private VideoManagerViewModel videoManager;
        /// <summary>
        /// The shared camera manager.
        /// </summary>
        public VideoManagerViewModel VideoManager
        {
            get { return videoManager; }
            set
            {
                videoManager = value;
                RaisePropertyChanged("VideoManager");
            }
        }

        #endregion

        #region state

        /// <summary>
        /// Identity of the page; export results carry it back to the page that asked.
        /// </summary>
        public string GUID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Position of the page in the navigation bar (LastSetting "X_Index_Key").
        /// </summary>
        public int ConfigIndex { get; set; }

        /// <summary>
        /// Language key of the page title (LastSetting "X_Name_Key").
        /// </summary>
        public string NameKey { get; set; }

        /// <summary>
        /// Settings file the page reads its "Name:Default" keys from.
        /// </summary>
        public string LastsettingXmlName { get; set; } = "lastsetting";

        /// <summary>
        /// The model groups (office, education, book scan) the page is shown in.
        /// </summary>
        public List<NavigationGroupType> GroupTypes { get; set; } = new List<NavigationGroupType>();

        private bool isHotKey;
        /// <summary>
        /// True for the hot-key bar and for the pages it runs as presets.
        /// </summary>
        public bool IsHotKey
        {
            get { return isHotKey; }
            set
            {
                isHotKey = value;
                RaisePropertyChanged("IsHotKey");
            }
        }

        private bool isBook;
        /// <summary>
        /// True for the book page, whose temp files are page spreads.
        /// </summary>
        public bool IsBook
        {
            get { return isBook; }
            set
            {
                isBook = value;
                RaisePropertyChanged("IsBook");
            }
        }

        private bool isTiming;
        /// <summary>
        /// True while timed auto-capture runs.
        /// </summary>
        public bool IsTiming
        {
            get { return isTiming; }
            set
            {
                isTiming = value;
                RaisePropertyChanged("IsTiming");
            }
        }

        private bool capturing;
        /// <summary>
        /// True from a successful BeforeCapture until AfterCapture has returned.
        /// </summary>
        public bool Capturing
        {
            get { return capturing; }
            set
            {
                capturing = value;
                RaisePropertyChanged("Capturing");
            }
        }

        private bool isImageProcess;
        /// <summary>
        /// True while the page's worker still processes captured images.
        /// </summary>
        public bool IsImageProcess
        {
            get { return isImageProcess; }
            set
            {
                isImageProcess = value;
                RaisePropertyChanged("IsImageProcess");
            }
        }

        private bool isCanWriteLastSetting = true;
        /// <summary>
        /// Whether the main window saves this page as the selected one on exit.
        /// </summary>
        public bool IsCanWriteLastSetting
        {
            get { return isCanWriteLastSetting; }
            set
            {
                isCanWriteLastSetting = value;
                RaisePropertyChanged("IsCanWriteLastSetting");
            }
        }

        private bool isCanTTS;
        /// <summary>
        /// Whether the device lets the page offer spoken (Mp3, Wav) output.
        /// </summary>
        public bool IsCanTTS
        {
            get { return isCanTTS; }
            set
            {
                isCanTTS = value;
                RaisePropertyChanged("IsCanTTS");
            }
        }

        private bool isRotateByVersion;
        /// <summary>
        /// Whether the preview angle follows the device version on every device change.
        /// </summary>
        public bool IsRotateByVersion
        {
            get { return isRotateByVersion; }
            set
            {
                isRotateByVersion = value;
                RaisePropertyChanged("IsRotateByVersion");
            }
        }

        private bool isAutoFigTranslating;
        /// <summary>
        /// Whether the page translates pointed-at text by itself; selecting it turns the mouse
        /// translation on again.
        /// </summary>
        public bool IsAutoFigTranslating
        {
            get { return isAutoFigTranslating; }
            set
            {
                isAutoFigTranslating = value;
                RaisePropertyChanged("IsAutoFigTranslating");
            }
        }

        private bool isShowA3;
        /// <summary>
        /// A3 tab checked (double camera).
        /// </summary>
        public bool IsShowA3
        {
            get { return isShowA3; }
            set
            {
                isShowA3 = value;
                RaisePropertyChanged("IsShowA3");
            }
        }

        private bool isShowA4;
        /// <summary>
        /// A4 tab checked (double camera).
        /// </summary>
        public bool IsShowA4
        {
            get { return isShowA4; }
            set
            {
                isShowA4 = value;
                RaisePropertyChanged("IsShowA4");
            }
        }

        private bool isShowA3InTab;
        /// <summary>
        /// Whether the A3/A4 switch is shown in the page tab instead of the toolbar.
        /// </summary>
        public bool IsShowA3InTab
        {
            get { return isShowA3InTab; }
            set
            {
                isShowA3InTab = value;
                RaisePropertyChanged("IsShowA3InTab");
            }
        }

        private bool edgeRestoreIsEnable = true;
        /// <summary>
        /// Whether the edge-restore check box can be changed.
        /// </summary>
        public bool EdgeRestoreIsEnable
        {
            get { return edgeRestoreIsEnable; }
            set
            {
                edgeRestoreIsEnable = value;
                RaisePropertyChanged("EdgeRestoreIsEnable");
            }
        }

        private bool stopTimingButtonIsEnable = true;
        /// <summary>
        /// Whether timed capture can be stopped now.
        /// </summary>
        public bool StopTimingButtonIsEnable
        {
            get { return stopTimingButtonIsEnable; }
            set
            {
                stopTimingButtonIsEnable = value;
                RaisePropertyChanged("StopTimingButtonIsEnable");
            }
        }

        #endregion

        #region option

        private ObservableCollection<CroppingOptionModel> croppingOptionModels;
        /// <summary>
        /// Cropping choices of the page.
        /// </summary>
        public ObservableCollection<CroppingOptionModel> CroppingOptionModels
        {
            get { return croppingOptionModels; }
            set
            {
                croppingOptionModels = value;
                RaisePropertyChanged("CroppingOptionModels");
            }
        }

        private ObservableCollection<ImageSettingOptionModel> imageSettingOptionModels;
        /// <summary>
        /// Image setting (colour mode) choices of the page.
        /// </summary>
        public ObservableCollection<ImageSettingOptionModel> ImageSettingOptionModels
        {
            get { return imageSettingOptionModels; }
            set
            {
                imageSettingOptionModels = value;
                RaisePropertyChanged("ImageSettingOptionModels");
            }
        }

        private ObservableCollection<NameFormatOptionModel> nameFormatOptionModels;
        /// <summary>
        /// File naming choices of the page.
        /// </summary>
        public ObservableCollection<NameFormatOptionModel> NameFormatOptionModels
        {
            get { return nameFormatOptionModels; }
            set
            {
                nameFormatOptionModels = value;
                RaisePropertyChanged("NameFormatOptionModels");
            }
        }

        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModels;
        /// <summary>
        /// Output format choices of the page.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModels; }
            set
            {
                outputFormatOptionModels = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        private ObservableCollection<LanguageOptionModel> languageOptionModels;
        /// <summary>
        /// Recognition languages of pages with text output.
        /// </summary>
        public ObservableCollection<LanguageOptionModel> LanguageOptionModels
        {
            get { return languageOptionModels; }
            set
            {
                languageOptionModels = value;
                RaisePropertyChanged("LanguageOptionModels");
            }
        }

        #endregion

        #region text

        private string scanName;
        /// <summary>
        /// Caption of the scan mode choice.
        /// </summary>
        public string ScanName
        {
            get { return scanName; }
            set
            {
                scanName = value;
                RaisePropertyChanged("ScanName");
            }
        }

        private string imageSettingName;
        /// <summary>
        /// Caption of the image setting choice.
        /// </summary>
        public string ImageSettingName
        {
            get { return imageSettingName; }
            set
            {
                imageSettingName = value;
                RaisePropertyChanged("ImageSettingName");
            }
        }

        private string prefixName;
        /// <summary>
        /// Caption of the file prefix box.
        /// </summary>
        public string PrefixName
        {
            get { return prefixName; }
            set
            {
                prefixName = value;
                RaisePropertyChanged("PrefixName");
            }
        }

        private string prefixToolTip;
        /// <summary>
        /// Tool tip of the file prefix box.
        /// </summary>
        public string PrefixToolTip
        {
            get { return prefixToolTip; }
            set
            {
                prefixToolTip = value;
                RaisePropertyChanged("PrefixToolTip");
            }
        }

        private string nameFormatName;
        /// <summary>
        /// Caption of the naming choice.
        /// </summary>
        public string NameFormatName
        {
            get { return nameFormatName; }
            set
            {
                nameFormatName = value;
                RaisePropertyChanged("NameFormatName");
            }
        }

        private string outputFormatName;
        /// <summary>
        /// Caption of the output format choice.
        /// </summary>
        public string OutputFormatName
        {
            get { return outputFormatName; }
            set
            {
                outputFormatName = value;
                RaisePropertyChanged("OutputFormatName");
            }
        }

        private string autoRotateText;
        /// <summary>
        /// Caption of the text-orientation check box.
        /// </summary>
        public string AutoRotateText
        {
            get { return autoRotateText; }
            set
            {
                autoRotateText = value;
                RaisePropertyChanged("AutoRotateText");
            }
        }

        private string edgeRestoreText;
        /// <summary>
        /// Caption of the edge-restore check box.
        /// </summary>
        public string EdgeRestoreText
        {
            get { return edgeRestoreText; }
            set
            {
                edgeRestoreText = value;
                RaisePropertyChanged("EdgeRestoreText");
            }
        }

        #endregion

        #endregion

        #region method

        #region initialize

        /// <summary>
        /// The page's title in the bar (from NameKey, given by MainViewModelService.CreateViewModel)
        /// follows a language switch; HeaderViewModelService.SwitchLanguage then puts the
        /// advert's own title back.
        /// </summary>
        protected BaseNavigationViewModel()
        {
            LanguageHelper.LanguageChanged += (s, e) =>
            {
                if (!string.IsNullOrEmpty(NameKey))
                    Title = LanguageSetHelper.GetLanguage(NameKey);
            };
        }

        /// <summary>
        /// Texts of the options held here: cropping, image setting, prefix, naming and output
        /// format. A page sets its own texts and calls this for these.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            UpdateOptionDisplayName(CroppingOptionModels);
            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);
            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);
            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            UpdateOptionDisplayName(OutputFormatOptionModels);
        }

        /// <summary>
        /// Ties the page's shared objects to the page once Navigation is set: the camera manager,
        /// the saved folder ("X_Path"), the toolbar and the temp-file parameters.
        /// </summary>
        public void InitModel()
        {
            VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            ReadCurrentDirectory(Navigation.ToString() + "_Path");

            ToolBarParameter.Navigation = Navigation;
            ToolBarParameter.NavigationParameterModel = NavigationParameter;
            ToolBarParameter.SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(Navigation);
            // Written back by WriteWatermarkAndSubCamera under the same keys.
            ToolBarParameter.IsOpenSubCamera = LastSettingHelper.ReadValue<bool>(Navigation.ToString() + "_IsOpenSubCamera");
            ToolBarParameter.Watermark = new OCRWatermarkParameterModel { IsEnable = LastSettingHelper.ReadValue<bool>(Navigation.ToString() + "_IsOpenWatermark") };

            TempFileParameter.NavigationParameter = NavigationParameter;
        }

        /// <summary>
        /// Reads the page folder saved under key; with none saved, the page gets its own folder
        /// under My Documents.
        /// </summary>
        public void ReadCurrentDirectory(string key)
        {
            string path = LastSettingHelper.ReadValue<string>(key);
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), App.SoftwareModel.Soft_Name, Navigation.ToString());
            }
            FolderParameter.CurrentFolderPath = path;
        }

        /// <summary>
        /// Saves the toolbar's sub-camera and watermark switches under prefix ("Photo_", ...).
        /// </summary>
        public void WriteWatermarkAndSubCamera(string prefix)
        {
            LastSettingHelper.WriteValue(prefix + "IsOpenSubCamera", ToolBarParameter.IsOpenSubCamera);
            if (ToolBarParameter.Watermark != null)
            {
                LastSettingHelper.WriteValue(prefix + "IsOpenWatermark", ToolBarParameter.Watermark.IsEnable);
            }
        }

        /// <summary>
        /// Puts the texts of the current language on the options, from each option's DisplayKey.
        /// A key the package lacks (a server-made option) shows as it is.
        /// </summary>
        public void UpdateOptionDisplayName<T>(ObservableCollection<T> options) where T : BaseOptionModel
        {
            if (options == null || LanguageHelper.CurrentPackage == null)
                return;
            foreach (T option in options)
            {
                if (string.IsNullOrEmpty(option.DisplayKey))
                    continue;
                string text;
                option.DisplayName = LanguageHelper.CurrentPackage.TryGetValue(option.DisplayKey, out text) ? text : option.DisplayKey;
            }
        }

        /// <summary>
        /// Shows or hides the spoken output formats (Mp3, Wav). A page left on one of them when
        /// they go falls back to the first remaining format, with TTS off.
        /// </summary>
        public void UpdateOutPutFormatByTTS(bool isCanTTS)
        {
            IsCanTTS = isCanTTS;
            if (OutputFormatOptionModels == null)
                return;

            if (isCanTTS)
            {
                foreach (OutputFormatOptionModel option in hiddenTTSOutputFormats)
                {
                    if (!OutputFormatOptionModels.Contains(option))
                        OutputFormatOptionModels.Add(option);
                }
                hiddenTTSOutputFormats.Clear();
                return;
            }

            foreach (OutputFormatOptionModel option in OutputFormatOptionModels.Where(o => IsTTSOutputFormat(o.OutputFormatMode)).ToList())
            {
                hiddenTTSOutputFormats.Add(option);
                OutputFormatOptionModels.Remove(option);
            }
            if (NavigationParameter.OutputFormat != null && IsTTSOutputFormat(NavigationParameter.OutputFormat.OutputFormatMode))
            {
                NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
                NavigationParameter.IsOpenTTS = false;
            }
        }

        private static bool IsTTSOutputFormat(OutputFormatEnum outputFormat)
        {
            return outputFormat == OutputFormatEnum.Mp3 || outputFormat == OutputFormatEnum.Wav;
        }

        #endregion

        #region navigation parameter

        /// <summary>
        /// Takes saved values (a hot-key preset) into the page's parameter; options are matched
        /// by their enum names in the page's own lists, and a name no option has leaves the
        /// current choice.
        /// </summary>
        public virtual void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            NavigationParameter.ChildPath = navigationValuesModel.ChildPath;
            NavigationParameter.AutoRotate = navigationValuesModel.AutoRotate;
            NavigationParameter.EdgeRestore = navigationValuesModel.EdgeRestore;
            NavigationParameter.RemoveFinger = navigationValuesModel.RemoveFinger;
            if (!string.IsNullOrEmpty(navigationValuesModel.Prefix))
                NavigationParameter.Prefix = navigationValuesModel.Prefix;

            if (CroppingOptionModels != null)
                NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping) ?? NavigationParameter.Cropping;
            if (ImageSettingOptionModels != null)
                NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting) ?? NavigationParameter.ImageSetting;
            if (NameFormatOptionModels != null)
                NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode.ToString() == navigationValuesModel.NameFormat) ?? NavigationParameter.NameFormat;
            if (OutputFormatOptionModels != null)
                NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat) ?? NavigationParameter.OutputFormat;
        }

        /// <summary>
        /// Takes the parameter of another page of the same kind; options are matched by mode in
        /// this page's own lists.
        /// </summary>
        public virtual void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            NavigationParameterModel src = srcVm.NavigationParameter;
            NavigationParameter.ChildPath = src.ChildPath;
            NavigationParameter.AutoRotate = src.AutoRotate;
            NavigationParameter.EdgeRestore = src.EdgeRestore;
            NavigationParameter.RemoveFinger = src.RemoveFinger;
            NavigationParameter.Prefix = src.Prefix;

            if (CroppingOptionModels != null && src.Cropping != null)
                NavigationParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode == src.Cropping.CroppingMode) ?? NavigationParameter.Cropping;
            if (ImageSettingOptionModels != null && src.ImageSetting != null)
                NavigationParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode == src.ImageSetting.ImageSettingMode) ?? NavigationParameter.ImageSetting;
            if (NameFormatOptionModels != null && src.NameFormat != null)
                NavigationParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode == src.NameFormat.NameFormatMode) ?? NavigationParameter.NameFormat;
            if (OutputFormatOptionModels != null && src.OutputFormat != null)
                NavigationParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == src.OutputFormat.OutputFormatMode) ?? NavigationParameter.OutputFormat;
        }

        /// <summary>
        /// Hands the page's cropping to the video view when the page is shown or the camera
        /// changes. The pages with a cropping choice (photo, document, e-mail, ID card, barcode,
        /// book) override it; the others set the camera's cropping themselves, so here nothing is
        /// done.
        /// </summary>
        public virtual void SelectedCroppingChanged()
        {
        }

        #endregion

        #region capture

        /// <summary>
        /// Prepares a capture: paths, preview items, the checks of the page. False cancels it.
        /// </summary>
        public abstract bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels);

        /// <summary>
        /// Takes the picture into service.SrcPath. Runs on a worker thread.
        /// </summary>
        public abstract bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels);

        /// <summary>
        /// Hands the capture to the page's processing; serviceModel is null when CaptureM failed.
        /// Runs on a worker thread.
        /// </summary>
        public abstract void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels);

        /// <summary>
        /// One capture with these settings. A service model made by the caller (visualizer capture
        /// types) is used as it is; otherwise one is made from the parameters.
        /// </summary>
        public void ExcuteAction(NavigationEnum navigation, NavigationParameterModel navigationParameter, ToolBarParameterModel toolBarParameter, ServiceModel serviceModel = null)
        {
            if (Capturing)
            {
                LogHelper.LogInfo(navigation + " is still capturing, capture ignored");
                return;
            }

            List<BasePageModel> pageModels = new List<BasePageModel>();
            try
            {
                if (serviceModel == null)
                {
                    serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(navigation, navigationParameter, toolBarParameter, string.Empty);
                }

                bool isReady = false;
                // Preview items and dialogs of BeforeCapture belong to the UI thread.
                ApplicationHelper.Invoke(() =>
                {
                    isReady = BeforeCapture(serviceModel, pageModels);
                });
                if (!isReady)
                {
                    LogHelper.LogInfo(navigation + " capture cancelled before capture");
                    return;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return;
            }

            Capturing = true;
            Task.Factory.StartNew(() =>
            {
                bool isCaptured = false;
                try
                {
                    isCaptured = CaptureM(serviceModel, pageModels);
                    LogHelper.LogInfo(navigation + " capture " + (isCaptured ? "succeeded: " + serviceModel.SrcPath : "failed"));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }

                try
                {
                    if (isCaptured)
                        SaveImageHelper.AddProcessImage();
                    AfterCapture(isCaptured ? serviceModel : null, pageModels);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    ApplicationHelper.BeginInvoke(() =>
                    {
                        Capturing = false;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            });
        }

        /// <summary>
        /// The key capture of a page whose timing is not manual: starts its timed capture.
        /// </summary>
        public void StartCapture()
        {
            if (IsTiming)
                return;
            Start(this);
        }

        /// <summary>
        /// Starts the page's work; a page without timed capture takes one picture.
        /// </summary>
        public virtual void Start(BaseNavigationViewModel baseVm)
        {
            baseVm.ExcuteAction(baseVm.Navigation, baseVm.NavigationParameter, baseVm.ToolBarParameter);
        }

        /// <summary>
        /// Stops the page's timed capture on the current device.
        /// </summary>
        public virtual void Stop(BaseNavigationViewModel baseVm)
        {
            if (!baseVm.IsTiming)
                return;
            baseVm.IsTiming = false;
            try
            {
                DeviceOpManager.StopAutoCaptureTiming(VideoManager.MainDeviceScene.CurrentDevice);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
            {
                IsBegin = false
            });
        }

        /// <summary>
        /// The camera can take a picture for this page now: capture allowed, a licensed device
        /// showing video, and no timed run or capture under way.
        /// </summary>
        public bool CaptureButtonCanIsEnable()
        {
            return MainViewModelService.IsCanCapture
                && VideoManager.MainDeviceScene.IsVideoShow
                && VideoManager.IsLicense
                && VideoManager.MainDeviceScene.CurrentDevice != null
                && !IsTiming
                && !Capturing;
        }

        /// <summary>
        /// Whether the page's capture button may be pressed; pages add their own conditions.
        /// </summary>
        public virtual bool CaptrueButtonIsEnabled()
        {
            return CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Whether a hot-key preset of this page can capture.
        /// </summary>
        public bool CanExcuteAction()
        {
            return CaptrueButtonIsEnabled();
        }

        /// <summary>
        /// Whether the captured pages can be sent: some are ready and nothing is still running.
        /// </summary>
        public virtual bool CanSend()
        {
            return !IsTiming && !Capturing && !IsImageProcess && GetExportList().Count > 0;
        }

        /// <summary>
        /// Fills the service model with what the page knows: its folder (made when missing), the
        /// temp file the camera writes and the page's identity. False when the capture cannot be
        /// saved (full disk, bad prefix, no folder).
        /// </summary>
        public bool UpdateServiceModel(ref ServiceModel serviceModel)
        {
            if (DiskSpaceWarningViewModel.IsDiskSpaceNotEnough)
            {
                LogHelper.LogInfo("disk space is not enough, capture refused");
                return false;
            }

            if (!PathHelper.Valid(NavigationParameter.Prefix, 30))
            {
                ShowDialogHelper.ShowValidWarn();
                return false;
            }

            if (string.IsNullOrEmpty(serviceModel.CurrentNavigationFolderPath))
            {
                serviceModel.CurrentNavigationFolderPath = GetOutputFolderPath();
            }
            if (string.IsNullOrEmpty(serviceModel.CurrentNavigationFolderPath))
            {
                LogHelper.LogInfo(Navigation + " has no folder to save to");
                return false;
            }

            try
            {
                if (!Directory.Exists(serviceModel.CurrentNavigationFolderPath))
                    Directory.CreateDirectory(serviceModel.CurrentNavigationFolderPath);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }

            // The camera writes the shot into the page's temp folder.
            if (string.IsNullOrEmpty(serviceModel.SrcPath))
                serviceModel.SrcPath = PathHelper.CreateSrcTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath);
            if (string.IsNullOrEmpty(serviceModel.GUID))
                serviceModel.GUID = GUID;
            return true;
        }

        /// <summary>
        /// The folder captures go to: a hot-key preset saves into the hot-key bar's folder.
        /// </summary>
        private string GetOutputFolderPath()
        {
            if (IsHotKey && !(this is HotKeyNavigationViewModel))
                return ViewModelLocator.GetInstance().HotKeyNavigationViewModel.FolderParameter.CurrentFolderPath;
            return FolderParameter.CurrentFolderPath;
        }

        #endregion

        #region record files

        /// <summary>
        /// True when the record file fName (Excel or text, appended to by every capture) exists in
        /// the page folder and another program holds it open.
        /// </summary>
        public bool CheckedExcelIsOpen(BaseNavigationViewModel navigationVm, string fName)
        {
            string filePath = Path.Combine(navigationVm.GetOutputFolderPath(), fName);
            if (!File.Exists(filePath))
                return false;
            try
            {
                // Only a probe: the stream is closed at once, a failure means the file is in use.
                using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                {
                }
                return false;
            }
            catch (IOException ex)
            {
                LogHelper.LogInfo(filePath + " is open: " + ex.Message);
                return true;
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.LogInfo(filePath + " can not be written: " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Shows the record file desPath of the page folder in the folder view (one item, not an
        /// image) and keeps its path in the service model; folders gets the item key.
        /// </summary>
        public void CreateFolderPreview(List<string> folders, ServiceModel service, string desPath)
        {
            service.IsImage = false;
            string finalPath = Path.Combine(service.CurrentNavigationFolderPath, desPath);
            service.ExcelName = finalPath;
            string key = PathHelper.GetItemKey();
            folders.Add(key);
            EventAggregator<SoltaRix.EventHandlers.Folder.FolderAddItemEventArg>.Instance.Publish(null, new SoltaRix.EventHandlers.Folder.FolderAddItemEventArg(key)
            {
                IsImage = service.IsImage,
                IsProcess = false,
                ItemPath = finalPath,
                ModelType = 1
            });
        }

        /// <summary>
        /// The processed pages ready for export, in strip order: the checked pages of a book, the
        /// checked pages of a multiple scan, or the merged pages.
        /// </summary>
        public List<string> GetExportList()
        {
            List<string> exportList = new List<string>();
            if (IsBook)
            {
                foreach (BookPageModel page in TempFileParameter.BookPageCollection.Where(p => p.IsExportChecked))
                {
                    AddReadyPage(exportList, page.LeftPage);
                    AddReadyPage(exportList, page.RightPage);
                }
            }
            else if (NavigationParameter.Scan != null && NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                exportList.AddRange(TempFileParameter.MultiFileCollection
                    .Where(p => p.IsExportChecked && !p.IsProcessing && !string.IsNullOrEmpty(p.FileInfo.Path))
                    .Select(p => p.FileInfo.Path));
            }
            else
            {
                // The empty merge slots hold placeholder paths, which are no pages.
                exportList.AddRange(TempFileParameter.MergeFileCollection
                    .Where(p => !p.IsProcessing && !string.IsNullOrEmpty(p.FileInfo.Path)
                        && p.FileInfo.Path != ShopConsts.MergePageTypeA && p.FileInfo.Path != ShopConsts.MergePageTypeB)
                    .Select(p => p.FileInfo.Path));
            }
            return exportList;
        }

        private static void AddReadyPage(List<string> exportList, BookSinglePageModel page)
        {
            if (page != null && !page.IsProcessing && !string.IsNullOrEmpty(page.FileInfo.Path))
                exportList.Add(page.FileInfo.Path);
        }

        #endregion

        #endregion
    }
}
