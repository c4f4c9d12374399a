using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Side-panel view model for barcode capture: it reads one or many barcodes (or a URL) from
    /// each shot and lists them into a text or Excel file, or names images after them. The work is
    /// done by BarcodeNavigationViewModelService, which receives this instance.
    /// </summary>
    public class BarcodeNavigationViewModel : BaseNavigationViewModel
    {
        #region member

        /// <summary>
        /// Worker that recognises and saves the queued captures.
        /// </summary>
        public BackgroundWorker FolderImageProcessThread = null;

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
        public ICommand BarcodeStartTimingCommand { get; set; }

        /// <summary>
        /// 停止定时Command
        /// </summary>
        public ICommand BarcodeStopTimingCommand { get; set; }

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
        /// 条码类型被修改
        /// </summary>
        public ICommand BarCodeFormatChangedCommand { get; set; }

        #endregion

        #region property

        private BarcodeParameterModel barcodeParameter;
        /// <summary>
        /// The barcode settings; NavigationParameter is the same object.
        /// </summary>
        public BarcodeParameterModel BarcodeParameter
        {
            get { return barcodeParameter; }
            set
            {
                barcodeParameter = value;
                RaisePropertyChanged("BarcodeParameter");
            }
        }

        private ObservableCollection<BarcodeScanOptionModel> scanOptionModels;
        /// <summary>
        /// Scan choices: one barcode, many barcodes, URL access.
        /// </summary>
        public ObservableCollection<BarcodeScanOptionModel> ScanOptionModels
        {
            get { return scanOptionModels; }
            set
            {
                scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }

        private ObservableCollection<BarcodeFormatOptionModel> barCodeFormatOptionModels;
        /// <summary>
        /// Barcode kinds: 1D, 2D.
        /// </summary>
        public ObservableCollection<BarcodeFormatOptionModel> BarCodeFormatOptionModels
        {
            get { return barCodeFormatOptionModels; }
            set
            {
                barCodeFormatOptionModels = value;
                RaisePropertyChanged("BarCodeFormatOptionModels");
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

        private BitmapImage sechemeLogoIcon = new BitmapImage();
        /// <summary>
        /// Icon of the chosen barcode kind or of URL access.
        /// </summary>
        public BitmapImage SechemeLogoIcon
        {
            get { return sechemeLogoIcon; }
            set
            {
                sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }

        private Visibility barcodeCaptureVisibility = Visibility.Visible;
        /// <summary>
        /// The capture button (manual timing).
        /// </summary>
        public Visibility BarcodeCaptureVisibility
        {
            get { return barcodeCaptureVisibility; }
            set
            {
                barcodeCaptureVisibility = value;
                RaisePropertyChanged("BarcodeCaptureVisibility");
            }
        }

        private Visibility barcodeTimingVisibility = Visibility.Collapsed;
        /// <summary>
        /// The timing buttons (auto timing).
        /// </summary>
        public Visibility BarcodeTimingVisibility
        {
            get { return barcodeTimingVisibility; }
            set
            {
                barcodeTimingVisibility = value;
                RaisePropertyChanged("BarcodeTimingVisibility");
            }
        }

        private Visibility barcodeStartTimingVisibility = Visibility.Collapsed;
        /// <summary>
        /// The start-timing button.
        /// </summary>
        public Visibility BarcodeStartTimingVisibility
        {
            get { return barcodeStartTimingVisibility; }
            set
            {
                barcodeStartTimingVisibility = value;
                RaisePropertyChanged("BarcodeStartTimingVisibility");
            }
        }

        private Visibility barcodeStopTimingVisibility = Visibility.Collapsed;
        /// <summary>
        /// The stop-timing button.
        /// </summary>
        public Visibility BarcodeStopTimingVisibility
        {
            get { return barcodeStopTimingVisibility; }
            set
            {
                barcodeStopTimingVisibility = value;
                RaisePropertyChanged("BarcodeStopTimingVisibility");
            }
        }

        private bool croppingIsEnabled = true;
        /// <summary>
        /// Cropping can be chosen (many-barcodes scan only).
        /// </summary>
        public bool CroppingIsEnabled
        {
            get { return croppingIsEnabled; }
            set
            {
                croppingIsEnabled = value;
                RaisePropertyChanged("CroppingIsEnabled");
            }
        }

        private bool prefixNameIsEnabled = true;
        /// <summary>
        /// The prefix applies (image and PDF output).
        /// </summary>
        public bool PrefixNameIsEnabled
        {
            get { return prefixNameIsEnabled; }
            set
            {
                prefixNameIsEnabled = value;
                RaisePropertyChanged("PrefixNameIsEnabled");
            }
        }

        private bool nameFormatIsEnabled = true;
        /// <summary>
        /// The naming applies (image and PDF output).
        /// </summary>
        public bool NameFormatIsEnabled
        {
            get { return nameFormatIsEnabled; }
            set
            {
                nameFormatIsEnabled = value;
                RaisePropertyChanged("NameFormatIsEnabled");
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

        #endregion

        #endregion

        #region method

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The model comes first: it makes BarcodeParameter, which every initialiser below fills.
            BarcodeNavigationViewModelService.InitializedModel(this);
            BarcodeNavigationViewModelService.InitFileTypeIconDictionary();
            BarcodeNavigationViewModelService.InitialiedRect(this);
            BarcodeNavigationViewModelService.InitializedCropping(this);
            BarcodeNavigationViewModelService.InitializedScan(this);
            BarcodeNavigationViewModelService.InitializedTiming(this);
            BarcodeNavigationViewModelService.InitailizedImageSetting(this);
            BarcodeNavigationViewModelService.InitailizedOutputFormat(this);
            // The naming list must exist before the barcode kind, which disables barcode naming
            // for 2D codes.
            BarcodeNavigationViewModelService.InitailizedNameFormat(this);
            BarcodeNavigationViewModelService.InitializedBarCodeFormat(this);
            BarcodeNavigationViewModelService.InitailizedPrefix(this);
            BarcodeNavigationViewModelService.SetLogo(this);
            this.GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            this.CaptureCommand = new DelegateCommand<object>(BarcodeNavigationViewModelService.CaptureCommand, BarcodeNavigationViewModelService.CanCapture);
            this.BarcodeStartTimingCommand = new DelegateCommand<object>(BarcodeNavigationViewModelService.BarcodeStartTimingCommand, BarcodeNavigationViewModelService.CanCapture);
            this.BarcodeStopTimingCommand = new DelegateCommand<object>(BarcodeNavigationViewModelService.BarcodeStopTimingCommand);
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedCroppingChanged);
            this.SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedScanChanged);
            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.SelectedTimingChanged);
            this.SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.OutputFormatChanged);
            this.BarCodeFormatChangedCommand = new DelegateCommand<EventCommandParameter>(BarcodeNavigationViewModelService.BarCodeFormatChanged);

            // The scan mode this page announces sets up the barcode frame of the video view.
            EventAggregator<BarcodeScanChangedEventArg>.Instance.Event += (s, e) =>
            {
                if (s == this)
                    BarcodeNavigationViewModelService.BarcodeScanChanged(e.Scan, this);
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
            this.UpdateOptionDisplayName(this.BarCodeFormatOptionModels);
            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);
            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            this.StartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.StopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
        }

        /// <summary>
        /// Cropping被选中
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            BarcodeNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = this });
        }

        /// <summary>
        /// 拍照前
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            return BarcodeNavigationViewModelService.BeforeCapture(service, this);
        }

        /// <summary>
        /// 拍照
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return BarcodeNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// 拍照后
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            BarcodeNavigationViewModelService.AfterCapture(serviceModel, this);
        }

        /// <summary>
        /// Start: the timed capture of the barcode page.
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            BarcodeNavigationViewModelService.BarcodeStartTimingCommand(baseVm);
        }

        /// <summary>
        /// Stop
        /// </summary>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            BarcodeNavigationViewModelService.StopTiming(baseVm as BarcodeNavigationViewModel);
        }

        /// <summary>
        /// 更新导航栏参数: the saved preset also names the scan mode, the barcode kind and the
        /// timing.
        /// </summary>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            BarcodeParameter.BarcodeScan = ScanOptionModels.FirstOrDefault(s => s.ScanMode.ToString() == navigationValuesModel.Scan) ?? BarcodeParameter.BarcodeScan;
            BarcodeParameter.BarcodeFormat = BarCodeFormatOptionModels.FirstOrDefault(s => s.BarCodeFormat.ToString() == navigationValuesModel.BarcodeFormat) ?? BarcodeParameter.BarcodeFormat;
            BarcodeParameter.Timing = TimingOptionModels.FirstOrDefault(s => s.TimingMode.ToString() == navigationValuesModel.Timing) ?? BarcodeParameter.Timing;
        }

        #endregion
    }
}
