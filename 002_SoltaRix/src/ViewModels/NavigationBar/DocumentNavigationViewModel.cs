using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Side-panel view model for document capture. A single scan saves each shot straight into the
    /// folder; a multiple or TTS scan collects pages in the temp-file strip for export; the ID card
    /// and double scans fill the two pages of a merge pair. The work is done by
    /// DocumentNavigationViewModelService, which receives this instance.
    /// </summary>
    public class DocumentNavigationViewModel : BaseNavigationViewModel, IScanCapture, IExport, IDeleteImageFromWaitProcessList
    {
        #region member

        /// <summary>
        /// Worker for single-scan captures (saved into the folder).
        /// </summary>
        public BackgroundWorker SingleImageProcessThread = null;

        /// <summary>
        /// Worker for captures whose pages go to the temp-file strip.
        /// </summary>
        public BackgroundWorker PageImageProcessThread = null;

        /// <summary>
        /// Captures waiting for the workers, in capture order, with their folder preview keys or
        /// strip pages.
        /// </summary>
        internal readonly List<ServiceModel> WaitProcessList = new List<ServiceModel>();
        internal readonly Dictionary<ServiceModel, List<string>> WaitProcessPreviews = new Dictionary<ServiceModel, List<string>>();
        internal readonly Dictionary<ServiceModel, List<BasePageModel>> WaitProcessPages = new Dictionary<ServiceModel, List<BasePageModel>>();

        /// <summary>
        /// Folder preview keys made by the last BeforeCapture, taken by its AfterCapture.
        /// </summary>
        internal List<string> LastPreviewKeys = new List<string>();

        #endregion

        #region attribute

        #region command

        /// <summary>
        /// 拍照Command
        /// </summary>
        public ICommand CaptureCommand { get; set; }

        /// <summary>
        /// 开始定时Command
        /// </summary>
        public ICommand StartTimingCommand { get; set; }

        /// <summary>
        /// 停止定时Command
        /// </summary>
        public ICommand StopTimingCommand { get; set; }

        /// <summary>
        /// 导出Command
        /// </summary>
        public ICommand ExportCommand { get; set; }

        /// <summary>
        /// 切割被修改
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// 扫描模式被修改
        /// </summary>
        public ICommand SelectedScanChangedCommand { get; set; }

        /// <summary>
        /// 定时被修改
        /// </summary>
        public ICommand SelectedTimingChangedCommand { get; set; }

        /// <summary>
        /// 输出格式被修改
        /// </summary>
        public ICommand SelectedOutputFormatChangedCommand { get; set; }

        /// <summary>
        /// 图像设置被修改
        /// </summary>
        public ICommand ImageSettingChangedCommand { get; set; }

        #endregion

        #region property

        /// <summary>
        /// Which page this is; the photocopy and ID document pages are document pages too.
        /// </summary>
        protected virtual NavigationEnum PageNavigation
        {
            get { return NavigationEnum.Document; }
        }

        private ObservableCollection<ScanOptionModel> scanOptionModels;
        /// <summary>
        /// Scan choices.
        /// </summary>
        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get { return scanOptionModels; }
            set
            {
                scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }

        private ObservableCollection<TimingOptionModel> timingOptionModels;
        /// <summary>
        /// Timing choices.
        /// </summary>
        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return timingOptionModels; }
            set
            {
                timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }

        private bool captureButtonIsEnable = true;
        /// <summary>
        /// The capture button is free (false while a shot is taken).
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        private Visibility captureVisibility = Visibility.Visible;
        /// <summary>
        /// The capture button (manual timing).
        /// </summary>
        public Visibility CaptureVisibility
        {
            get { return captureVisibility; }
            set
            {
                captureVisibility = value;
                RaisePropertyChanged("CaptureVisibility");
            }
        }

        private Visibility timingVisibility = Visibility.Collapsed;
        /// <summary>
        /// The timing buttons (any other timing).
        /// </summary>
        public Visibility TimingVisibility
        {
            get { return timingVisibility; }
            set
            {
                timingVisibility = value;
                RaisePropertyChanged("TimingVisibility");
            }
        }

        private bool startTimingIsVisble = true;
        /// <summary>
        /// The start-timing button is shown.
        /// </summary>
        public bool StartTimingIsVisble
        {
            get { return startTimingIsVisble; }
            set
            {
                startTimingIsVisble = value;
                RaisePropertyChanged("StartTimingIsVisble");
            }
        }

        private bool stopTimingIsVisble = false;
        /// <summary>
        /// The stop-timing button is shown.
        /// </summary>
        public bool StopTimingIsVisble
        {
            get { return stopTimingIsVisble; }
            set
            {
                stopTimingIsVisble = value;
                RaisePropertyChanged("StopTimingIsVisble");
            }
        }

        private Visibility exportVisibility = Visibility.Collapsed;
        /// <summary>
        /// The export button (scans that collect pages in the strip).
        /// </summary>
        public Visibility ExportVisibility
        {
            get { return exportVisibility; }
            set
            {
                exportVisibility = value;
                RaisePropertyChanged("ExportVisibility");
            }
        }

        private string croppingName;
        /// <summary>
        /// Crop Name
        /// </summary>
        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private string timingName;
        /// <summary>
        /// Timing Name
        /// </summary>
        public string TimingName
        {
            get { return timingName; }
            set
            {
                timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }

        private string photoButtonText;
        /// <summary>
        /// Capture button text
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        private string startTimingText;
        /// <summary>
        /// Start-timing button text
        /// </summary>
        public string StartTimingText
        {
            get { return startTimingText; }
            set
            {
                startTimingText = value;
                RaisePropertyChanged("StartTimingText");
            }
        }

        private string stopTimingText;
        /// <summary>
        /// Stop-timing button text
        /// </summary>
        public string StopTimingText
        {
            get { return stopTimingText; }
            set
            {
                stopTimingText = value;
                RaisePropertyChanged("StopTimingText");
            }
        }

        private string exportText;
        /// <summary>
        /// Export button text
        /// </summary>
        public string ExportText
        {
            get { return exportText; }
            set
            {
                exportText = value;
                RaisePropertyChanged("ExportText");
            }
        }

        #endregion

        #endregion

        #region method

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            this.Navigation = this.PageNavigation;
            DocumentNavigationViewModelService.InitializedModel(this);
            DocumentNavigationViewModelService.InitializedCropping(this);
            DocumentNavigationViewModelService.InitializedScan(this);
            DocumentNavigationViewModelService.InitializedTiming(this);
            DocumentNavigationViewModelService.InitailizedImageSetting(this);
            DocumentNavigationViewModelService.InitailizedOutputFormat(this);
            DocumentNavigationViewModelService.InitailizedNameFormat(this);
            DocumentNavigationViewModelService.InitailizedPrefix(this);
            this.GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            this.CaptureCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.Capture, DocumentNavigationViewModelService.CanCapture);
            this.StartTimingCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.StartTiming, DocumentNavigationViewModelService.CanStartTiming);
            this.StopTimingCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.StopTiming, DocumentNavigationViewModelService.CanStopTiming);
            this.ExportCommand = new DelegateCommand<object>(DocumentNavigationViewModelService.Export, DocumentNavigationViewModelService.CanExport);
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedCroppingChanged);
            this.SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedScanChanged);
            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedTimingChanged);
            this.SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedOutputFormat);
            this.ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>(DocumentNavigationViewModelService.SelectedImageSettingChanged);

            // Any change of the auto-capture timing state ends this page's timed run.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
            {
                DocumentNavigationViewModelService.StopAutoCaptureTiming(this);
            };
        }

        /// <summary>
        /// 注册语种
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            this.UpdateOptionDisplayName(this.ScanOptionModels);
            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            this.StartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.StopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            this.ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            this.TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
        }

        /// <summary>
        /// Cropping被选中
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            DocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = this });
        }

        /// <summary>
        /// 拍照前
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return DocumentNavigationViewModelService.BeforeCapture(service, pageModels, this);
        }

        /// <summary>
        /// 拍照
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return DocumentNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// 拍照后
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            DocumentNavigationViewModelService.AfterCapture(serviceModel, pageModels, this);
        }

        /// <summary>
        /// Start: the timed capture.
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            DocumentNavigationViewModelService.StartAutoCaptureTiming(baseVm);
        }

        /// <summary>
        /// Stop
        /// </summary>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            DocumentNavigationViewModelService.StopAutoCaptureTiming(baseVm);
        }

        /// <summary>
        /// 拍照按钮是否可用
        /// </summary>
        public override bool CaptrueButtonIsEnabled()
        {
            return this.CaptureButtonIsEnable && this.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// The scan key of the temp-file strip takes one page.
        /// </summary>
        public void ScanCapture()
        {
            DocumentNavigationViewModelService.Capture(this);
        }

        /// <summary>
        /// Exports the given pages with this page's settings.
        /// </summary>
        public void ExportAction(NavigationEnum navigationEunm, NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            DocumentNavigationViewModelService.ExportPages(this, navigationParameter, srcPathList);
        }

        /// <summary>
        /// Takes captures that were deleted from the strip out of the processing queue.
        /// </summary>
        public void DeleteImage(List<string> pathList)
        {
            DocumentNavigationViewModelService.DeleteImageFormWaitProcess(this, pathList);
        }

        /// <summary>
        /// 更新导航栏参数: a preset also names the scan mode and the timing.
        /// </summary>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            this.NavigationParameter.Scan = this.ScanOptionModels.FirstOrDefault(s => s.ScanMode.ToString() == navigationValuesModel.Scan) ?? this.NavigationParameter.Scan;
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(s => s.TimingMode.ToString() == navigationValuesModel.Timing) ?? this.NavigationParameter.Timing;
        }

        #endregion
    }
}
