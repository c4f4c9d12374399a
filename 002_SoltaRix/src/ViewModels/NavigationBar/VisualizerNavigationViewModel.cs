/*
 * Drives the visualizer page's navigation bar. It loads saved settings into VisualizerParameter
 * and the tool bar, exposes bindable labels and toggles, and turns button presses into capture,
 * recording and full-screen requests. Setup runs through the InitializedAttribute and
 * InitializedCommand overrides. They fill the option lists, restore prefixes and drawing tools,
 * and wire commands to can-execute checks that read IsDeviceEnabled, IsTiming, VideoManager and
 * the last chosen captureType. Still captures of every kind go through Capture, which builds a
 * ServiceModel and passes it to ExcuteAction. Recording and the BeforeCapture, CaptureM and
 * AfterCapture overrides hand this instance to VisualizerNavigationViewModelService, and other
 * screens are reached through EventAggregator and ViewModelLocator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.Views.SubWindows.CustomMessage;
using LanleVel.MVVM.Framework;
using System.IO;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Microsoft.VisualBasic;
using SoltaRix.Models.SubWindows;
using SoltaRix.Models.VisualizerPanel;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Visualizer;
namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 功能：可视化仪ViewModel
    /// </summary>
    public class VisualizerNavigationViewModel : BaseNavigationViewModel,ISizeOptionModel
    {
        #region 字段
        /// <summary>
        /// Background worker whose DoWork and RunWorkerCompleted handlers both live in
        /// VisualizerNavigationViewModelService. It has no initializer, so it stays null until
        /// InitializedAttribute creates and wires it, and it is created with cancellation support.
        /// </summary>
        public BackgroundWorker ImageProcessThread;
        public BackgroundWorker Worker;
        private string outputFormatNameForVideo;
        private string audioName;
        private VisualizerParameterModel visualizerParameter = new VisualizerParameterModel();
        private BitmapImage visualizerLogoIcon = new BitmapImage();
        
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModelsForVideo = new ObservableCollection<OutputFormatOptionModel>();
        private ObservableCollection<CompressionOptionModel> compressionOptionModels = new ObservableCollection<CompressionOptionModel>();
        private Visibility startedUI = Visibility.Hidden;
        private TimeSpan timeSpan = new TimeSpan();
        private string fullScreenName;
        private bool fullScreenIsEnable = true;
        private string captureButtonText;
        private Visibility startVideoVisibility;
        private Visibility stopVideoVisibility = Visibility.Hidden;
        private string videoButtonText;
        private string stopVideoButtonText;
        private string toolTip;
        private bool captureButtonIsEnable = true;
        /// <summary>
        /// Read by CanStopVideo together with IsBeingSaved. The stop command is enabled only while
        /// this is true and no save is in progress.
        /// </summary>
        internal bool IsCanStop = true;

        private bool isRecording = false;
        private bool isBeingSaved = false;
        private bool isOpenMicroForVideoDesk = true;
        private bool isWhiteBorder = false;
        private bool isCompareModel = false;
        private bool isDeviceEnabled = false;
        private double vBtnWidth = 40;
        private double vBtnHeight = 40;
        /// <summary>
        /// Starting corner radius for the bottom buttons. InitCtrSize replaces it with half the
        /// button width so the buttons draw as circles.
        /// </summary>
        private CornerRadius vCornerRadius = new CornerRadius(25.5, 25.5, 25.5, 25.5);
        private string switchSplitScreenText;
        private bool shadeLayer = false;
        private bool isPopExport = false;
        private bool enableSMExport = false;
        private Visibility malCaptureVisible = Visibility.Visible;
        private Visibility fullViusalVisible = Visibility.Collapsed;
        private bool isOpenMalCapture = false;
        private bool isCheckStopMotion = false;
        /// <summary>
        /// Snapshot starts selected and stop motion unselected; these two flags only hold the bound
        /// check state and are not read by the capture logic in this class.
        /// </summary>
        private bool isCheckSnapshot = true;
        private bool isOpenMagicWritring = false;
        private bool isOpenTwoHandScale = false;
        private bool isVisibleDesktopDetect = false;
        private bool isSetDesktopDetectMode = false;
        private bool isVisibleStopMotion = false;

        /// <summary>
        /// Width and horizontal offset of the capture-mode popup. InitializedAttribute recomputes
        /// both from how many optional capture features are on, so these starting values only hold
        /// until then.
        /// </summary>
        private double malCapturePopWidth = 360;
        private double malCaptureHorizontalOffset = -180;

        private string documentText;
        private string stopMotionText;
        private string stopMotionShotText;
        private string exportText;

        /// <summary>
        /// True selects automatic cropping. CaptureTypeChangedClick, CanCapture and MACropCapture
        /// all branch on it, and it starts true.
        /// </summary>
        private bool isCheckAutoCrop = true;
        private string cropTypeText;

        #endregion

        #region 属性

         public ICommand AutoCropCheckedCommand { get; set; }

         public ICommand ManualCropCheckedCommand { get; set; }

         public ICommand MACropCaptureCommand { get; set; }
         public ICommand MagicWritingCaptureCommand { get; set; }
        //桌面检测
        public ICommand DesktopDetectCaptureCommand { get; set; }
        public ICommand CropScreenCommand { get; set; }
        public ICommand CaptureTypeChangedCommand { get; set; }
        public ICommand StopMontionCommand { get; set; }
        public ICommand SwitchSplitScreenCommand { get; set; }
        public ICommand TuringPicCommand { get; set; }
        public ICommand RecongClickCommand { get; set; }
        //视频输出格式
     
        public ICommand OutputFormatChangedCommand { get; set; }
        public ICommand OutputFormatChangedCommandForVideo { get; set; }
        public ICommand ImageSettingChangedCommand { get; set; }

        public ICommand FullScreenCommand { get; set; }
        public ICommand CaptureCommand { get; set; }

        public ICommand StartVideoCommand { get; set; }
        public ICommand StopVideoCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }
        public ICommand WinMiniCommand { get; set; }
        public ICommand FullScreenStartVideoCommand { get; set; }
        public ICommand FullScreenStopVideoCommand { get; set; }

        /// <summary>
        /// Settings object for the whole page. InitializedAttribute makes it the
        /// NavigationParameter, and the option initializers store their restored selections on it.
        /// Capture and StartVideoClick later read the photo and video prefixes from it.
        /// </summary>
        public VisualizerParameterModel VisualizerParameter
        {
            get { return visualizerParameter; }
            set
            {
                visualizerParameter = value;
                RaisePropertyChanged("VisualizerParameter");
            }
        }
        public BitmapImage VisualizerLogoIcon
        {
            get { return visualizerLogoIcon; }
            set
            {
                visualizerLogoIcon = value;
                RaisePropertyChanged("VisualizerLogoIcon");
            }
        }
       
        //视频输出格式
        public string OutputFormatNameForVideo
        {
            get { return outputFormatNameForVideo; }
            set
            {
                outputFormatNameForVideo = value;
                RaisePropertyChanged("OutputFormatNameForVideo");
            }
        }
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModelsForVideo
        {
            get { return outputFormatOptionModelsForVideo; }
            set
            {
                outputFormatOptionModelsForVideo = value;
                RaisePropertyChanged("OutputFormatOptionModelsForVideo");
            }
        }
        public ObservableCollection<CompressionOptionModel> CompressionOptionModels
        {
            get { return compressionOptionModels; }
            set
            {
                compressionOptionModels = value;
                RaisePropertyChanged("CompressionOptionModels");
            }
        }
       
        //音频
        public string AudioName
        {
            get { return audioName; }
            set
            {
                audioName = value;
                RaisePropertyChanged("AudioName");
            }
        }
        //顶部控灯
        public LightType lightType
        {
            get;
            set;
        }
        /// <summary>
        /// Created in InitializedAttribute with a one-second interval, and each tick calls
        /// VisualizerNavigationViewModelService.ForLight with this view model. The timer is not
        /// started anywhere in this class.
        /// </summary>
        public DispatcherTimer LightTimer
        {
            get;
            set;
        }

        //上部控件

        public Visibility StartedUI
        {
            get { return startedUI; }
            set
            {
                startedUI = value;
                RaisePropertyChanged("StartedUI");
            }
       }
      //当前录制时间
        public TimeSpan TimeSpan
        {
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                RaisePropertyChanged("TimeSpan");
            }
        }
        public string FullScreenName
        {
            get { return fullScreenName; }
            set
            {
                fullScreenName = value;
                RaisePropertyChanged("FullScreenName");
            }
        }
        public bool FullScreenIsEnable
        {
            get { return fullScreenIsEnable; }
            set
            {
                fullScreenIsEnable = value;
                RaisePropertyChanged("FullScreenIsEnable");
            }
        }
        //底部控件
        //截图
        public string CaptureButtonText
        {
            get { return captureButtonText; }
            set
            {
                captureButtonText = value;
                RaisePropertyChanged("CaptureButtonText");
            }
        }

        public Visibility StartVideoVisibility
        {
            get { return startVideoVisibility; }
            set
            {
                startVideoVisibility = value;
                RaisePropertyChanged("StartVideoVisibility");
            }
        }
        //视频：开始和停止按钮
        public Visibility StopVideoVisibility
        {
            get { return stopVideoVisibility; }
            set
            {
                stopVideoVisibility = value;
                RaisePropertyChanged("StopVideoVisibility");
            }
        }
        public string VideoButtonText
        {
            get { return videoButtonText; }
            set
            {
                videoButtonText = value;
                RaisePropertyChanged("VideoButtonText");
            }
        }
        public string StopVideoButtonText
        {
            get { return stopVideoButtonText; }
            set
            {
                stopVideoButtonText = value;
                RaisePropertyChanged("StopVideoButtonText");
            }
        }

        public string ToolTip
        {
            get { return toolTip; }
            set
            {
                toolTip = value;
                RaisePropertyChanged("ToolTip");
            }
        }

        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set
            {
                captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }
        //视频控件
        public bool IsRecording
        {
            get { return isRecording; }
            set
            {
                isRecording = value;
                RaisePropertyChanged("IsRecording");
            }
        }
        public bool IsBeingSaved
        {
            get { return isBeingSaved; }
            set
            {
                isBeingSaved = value;
                RaisePropertyChanged("IsBeingSaved");
            }
        }
        public bool IsOpenMicroForVideoDesk
        {
            get { return isOpenMicroForVideoDesk; }
            set
            {
                isOpenMicroForVideoDesk = value;
                RaisePropertyChanged("IsOpenMicroForVideoDesk");
            }
        }
        public bool IsWhiteBorder
        {
            get { return isWhiteBorder; }
            set
            {
                isWhiteBorder = value;
                RaisePropertyChanged("IsWhiteBorder");
            }
        }

        public bool IsCompareModel
        {
            get { return isCompareModel; }
            set
            {
                isCompareModel = value;
                RaisePropertyChanged("IsCompareModel");
            }
        }

        private bool isEnableRecord
        {
            get;
            set;
        }
        //设备操作
        public bool IsDeviceEnabled
        {
            get { return isDeviceEnabled; }
            set
            {
                isDeviceEnabled = value;
                RaisePropertyChanged("IsDeviceEnabled");
            }
        }
        //底部按钮大小
        public double VBtnWidth
        {
            get { return vBtnWidth; }
            set
            {
                vBtnWidth = value;
                RaisePropertyChanged("VBtnWidth");
            }
        }

        public double VBtnHeight
        {
            get { return vBtnHeight; }
            set
            {
                vBtnHeight = value;
                RaisePropertyChanged("VBtnHeight");
            }
        }

        public CornerRadius VCornerRadius
        {
            get { return vCornerRadius; }
            set
            {
                vCornerRadius = value;
                RaisePropertyChanged("VCornerRadius");
            }
        }
        public string SwitchSplitScreenText
        {
            get
            {
                return switchSplitScreenText;
            }
            set
            {
                switchSplitScreenText = value;
                RaisePropertyChanged("SwitchSplitScreenText");
            }
        }

        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");
            }
        }

        public bool IsPopExport
        {
            get { return isPopExport; }
            set
            {
                isPopExport = value;
                RaisePropertyChanged("IsPopExport");
            }
        }

        public bool EnableSMExport
        {
            get { return enableSMExport; }
            set
            {
                enableSMExport = value;
                RaisePropertyChanged("EnableSMExport");
            }
        }

        public Visibility MalCaptureVisible
        {
            get { return malCaptureVisible; }
            set
            {
                malCaptureVisible = value;
                RaisePropertyChanged("MalCaptureVisible");
            }
        }

        public Visibility FullViusalVisible
        {
            get { return fullViusalVisible; }
            set
            {
                fullViusalVisible = value;
                RaisePropertyChanged("FullViusalVisible");
            }
        }

        public bool IsOpenMalCapture
        {
            get { return isOpenMalCapture; }
            set
            {
                isOpenMalCapture = value;
                RaisePropertyChanged("IsOpenMalCapture");
            }
        }
        public bool IsCheckStopMotion
        {
            get { return isCheckStopMotion; }
            set
            {
                isCheckStopMotion = value;
                RaisePropertyChanged("IsCheckStopMotion");
            }
        }

        public bool IsCheckSnapshot
        {
            get { return isCheckSnapshot; }
            set
            {
                isCheckSnapshot = value;
                RaisePropertyChanged("IsCheckSnapshot");
            }
        }

        public bool IsOpenMagicWritring
        {
            get { return isOpenMagicWritring; }
            set
            {
                isOpenMagicWritring = value;
                RaisePropertyChanged("IsOpenMagicWritring");
            }
        }

        public bool IsOpenTwoHandScale
        {
            get { return isOpenTwoHandScale; }
            set
            {
                isOpenTwoHandScale = value;
                RaisePropertyChanged("IsOpenTwoHandScale");
            }
        }

        public bool IsVisibleDesktopDetect
        {
            get { return isVisibleDesktopDetect; }
            set
            {
                isVisibleDesktopDetect = value;
                RaisePropertyChanged("IsVisibleDesktopDetect");
            }
        }

        public bool IsSetDesktopDetectMode
        {
            get { return isSetDesktopDetectMode; }
            set
            {
                isSetDesktopDetectMode = value;
                RaisePropertyChanged("IsSetDesktopDetectMode");
            }
        }

        public bool IsVisibleStopMotion
        {
            get { return isVisibleStopMotion; }
            set
            {
                isVisibleStopMotion = value;
                RaisePropertyChanged("IsVisibleStopMotion");
            }
        }

        public double MalCapturePopWidth
        {
            get { return malCapturePopWidth; }
            set
            {
                malCapturePopWidth = value;
                RaisePropertyChanged("MalCapturePopWidth");
            }
        }
        public double MalCaptureHorizontalOffset
        {
            get { return malCaptureHorizontalOffset; }
            set
            {
                malCaptureHorizontalOffset = value;
                RaisePropertyChanged("MalCaptureHorizontalOffset");
            }
        }

        public string DocumentText
        {
            get { return documentText; }
            set
            {
                documentText = value;
                RaisePropertyChanged("DocumentText");
            }
        }
        public string StopMotionText
        {
            get { return stopMotionText; }
            set
            {
                stopMotionText = value;
                RaisePropertyChanged("StopMotionText");
            }
        }
        public string StopMotionShotText
        {
            get { return stopMotionShotText; }
            set
            {
                stopMotionShotText = value;
                RaisePropertyChanged("StopMotionShotText");
            }
        }
        public string ExportText
        {
            get { return exportText; }
            set
            {
                exportText = value;
                RaisePropertyChanged("ExportText");
            }
        }

        public bool IsCheckAutoCrop
        {
            get { return isCheckAutoCrop; }
            set
            {
                isCheckAutoCrop = value;
                RaisePropertyChanged("IsCheckAutoCrop");
            }
        }

        public string CropTypeText
        {
            get { return cropTypeText; }
            set
            {
                cropTypeText = value;
                RaisePropertyChanged("CropTypeText");
            }
        }

        /// <summary>
        /// Last capture mode chosen through CaptureTypeChangedClick, after that method has folded
        /// ManualDetect into DesktopDetect under auto crop. CanCapture reads it, so this choice can
        /// disable every still-capture command at once.
        /// </summary>
        private CaptureType captureType { get; set; }
     
        #endregion

        #region 方法
        //初始化输出格式
        internal void InitailizedOutputFormat()
        {
            // The photo list comes from the visualizer output collection and the video list from
            // the video collection. Each saved selection is looked up by its key in the matching
            // list.
            OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForVisualizer);
            VisualizerParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "Visualizer_OutPut");

            OutputFormatOptionModelsForVideo = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForVisualizerVideo);
            VisualizerParameter.OutputFormatForVideo = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModelsForVideo, "Visualizer_OutputVideo");
            // The stop-motion output format is picked from the video list, not the photo list,
            // under its own key. Stop-motion exports therefore offer the same formats as
            // recordings.
            VisualizerParameter.StopMotionOutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModelsForVideo, "Visualizer_StopMotion_Output");
        }

        private void InitCompression()
        {
            // Replaces the collection with a fresh list of three entries in the order Standard,
            // Low, High. Calling it again rebuilds the list rather than appending to it.
            CompressionOptionModels = new ObservableCollection<CompressionOptionModel>();
            CompressionOptionModels.Add(new CompressionOptionModel()
            {
                CompressionType =CompressionEnum.Standard,
                DisplayKey="Key_Setting_StandardCompression"
            });
            CompressionOptionModels.Add(new CompressionOptionModel()
            {
                CompressionType = CompressionEnum.Low,
                DisplayKey = "Key_Setting_LowCompression"
            });
            CompressionOptionModels.Add(new CompressionOptionModel()
            {
                CompressionType = CompressionEnum.High,
                DisplayKey = "Key_Setting_HighCompression"
            });

            // Both saved values are matched by CompressionType against this list. FirstOrDefault
            // yields null when a stored value matches none of the three entries, and that null is
            // then stored on VisualizerParameter.
            CompressionEnum lastSettingValue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_StopMotion_Quality");
            VisualizerParameter.CurSMCompression = CompressionOptionModels.FirstOrDefault(o => o.CompressionType == lastSettingValue);

            //录制
            CompressionEnum recordVlaue = LastSettingHelper.ReadValue<CompressionEnum>("Visualizer_CompressionVideo");
            VisualizerParameter.CurRecordCompresstionModel = CompressionOptionModels.FirstOrDefault(o => o.CompressionType ==recordVlaue);
       
        }


    
      
        internal void OutputFormatChanged(object obj)
        {
           
        }
    
        internal void OutputFormatChangedForVideo(object obj)
        {
          
        }

        //初始化命名格式
        internal void InitailizedNameFormat()
        {
            // Appends the serial and date-time naming modes to NameFormatOptionModels.
            NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.Number,
                DisplayKey = "Key_NamedBy_Serial"
            });
            NameFormatOptionModels.Add(new NameFormatOptionModel()
            {
                NameFormatMode = NameFormatEnum.DateTime,
                DisplayKey = "Key_NamedBy_DateTime"

            });
            // Photos, recordings and stop motion all pick their naming mode from the same
            // two-entry list, each under its own saved key.
            VisualizerParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "Visualizer_Names");
            VisualizerParameter.RecordNameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "Visualizer_RecordNames");
            VisualizerParameter.NameFormatForSM = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "Visualizer_StopMotion_NameFormat");
        }

        public ThreeStatusScaleEnum SetMagnifierScaleToLastsetting()
        {
            // The flags are tested from largest to smallest, so Max wins if more than one is set.
            // When none is set it returns Mid, the same result as the Mid case.
            if (ToolBarParameter.MaxMagnifierScale)
                return ThreeStatusScaleEnum.Max;
            else if (ToolBarParameter.MidMagnifierScale)
                return ThreeStatusScaleEnum.Mid;
            else if (ToolBarParameter.MinMagnifierScale)
                return ThreeStatusScaleEnum.Mini;
            return ThreeStatusScaleEnum.Mid;
        }

        //初始化图像设置
        internal void InitailizedImageSetting()
        {
            // The saved choice here is read under "Visualizer_Effect". Capture instead reads
            // "Visualizer_ImageSetting" when no SetViewModel exists.
            ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForVisualizer);
            VisualizerParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(ImageSettingOptionModels, "Visualizer_Effect");
        }

        //选择颜色模式
        internal static void SelectedImageSettingChanged(EventCommandParameter obj)
        {
            // Static so it can be bound directly as the command handler. The view model arrives
            // through EventCommandParameter.Parameter, and any other parameter makes it return
            // without publishing. Subscribers receive the mode currently selected on
            // VisualizerParameter.ImageSetting.
            VisualizerNavigationViewModel vm = obj.Parameter as VisualizerNavigationViewModel;
            if (vm == null) return;
            EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(vm, new ImageSettingChangedEventArg
           {
               ImageSetting = vm.VisualizerParameter.ImageSetting.ImageSettingMode
           });
        }

        private void WinMiniClick(EventCommandParameter param)
        {
            // Hides the full-screen user control and collapses the tool bar's main area. These are
            // the visibility changes opposite to what FullScreenClick publishes.
            EventAggregator<FullScreenUCVitibilityArg>.Instance.Publish(null, new FullScreenUCVitibilityArg() { IsShow = false });
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarMainVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Static, so it is shared by every instance of this view model. FullScreenClick sets it to
        /// true when it first had to maximize the window.
        /// </summary>
        private static  bool IsMiniToFull = false;
        internal void FullScreenClick(object obj)
        {
            // When the window is not yet maximized, it first publishes MaxSizeChangedArg with null
            // sender and arguments and records that in IsMiniToFull. In every case it then
            // switches the visual panel to full-screen display and shows the full-screen control,
            // in that order.
            if (!CustomResizeWindow.IsMaximized)
            {
                IsMiniToFull = true;
                EventAggregator<MaxSizeChangedArg>.Instance.Publish(null, null);
            }

            EventAggregator<VPFullScreenEventArg>.Instance.Publish(null, new VPFullScreenEventArg() { SoltarixDisplayType = SoltarixDisplayType.FullScreen });
            EventAggregator<FullScreenUCVitibilityArg>.Instance.Publish(null, new FullScreenUCVitibilityArg() { IsShow = true });
        }
        //采集
        internal void CaptureClick(object obj)
        {
            // A normal snapshot leaves the area rectangle at its default. Only callers of the
            // public Capture, such as desktop detection, pass a specific rectangle.
            Capture(CaptureType.Normal, new Int32Rect());
        }
        private void ShowAntivirus()
        {
            // Builds an auto-close dialog from three strings: the title, an empty string and the
            // antivirus tip text. It makes the show-again box visible and blocks in ShowDialog
            // until the user closes it. After it closes, the box's state is copied into
            // AntivirusSvc.Instance.IsDotShowAgain.
            string title = LanguageHelper.CurrentPackage["CLEARWARINGKEY"];

            var dialog = ViewModelLocator.GetInstance().IAutoCloseFactory.CreateAutoCloseWindow(new string[] { title, "", LanguageHelper.CurrentPackage["Key_AntivriusTip"] }) as AutoClosedDialog;

            dialog.ShowAgainBox.Visibility = Visibility.Visible;
            dialog.ShowDialog();
            AutoCloseViewModel viewModel = dialog.DataContext as AutoCloseViewModel;
            AntivirusSvc.Instance.IsDotShowAgain = viewModel.IsDotShowAgain;
        }
        //采集的公有方法，桌面检测用到
        public void Capture(CaptureType captureType, Int32Rect rect)
        {
            // The photo prefix is validated here for every capture type, including still
            // snapshots, and 30 is passed as the limit. When it fails, a warning is shown and
            // nothing is captured.
            if (!PathHelper.Valid(VisualizerParameter.Prefix, 30))
            {
                ShowDialogHelper.ShowValidWarn();
                return;
            }

            // PreCapture on the visualizer view model runs between the two prefix checks. The
            // prefix is therefore validated a second time after it returns, with the same limit of
            // 30 and the same warning.
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.PreCapture();
            if (!PathHelper.Valid(VisualizerParameter.Prefix, 30))
            {
                ShowDialogHelper.ShowValidWarn();
                return;
            }
            // The factory receives the page's parameters and the tool bar state. The rest of this
            // method adjusts the returned model before it is handed on.
            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(NavigationEnum.Visualizer, VisualizerParameter, ToolBarParameter, string.Empty);
            // The page's folder, which the stop-motion redirect below replaces.
            serviceModel.CurrentNavigationFolderPath = FolderParameter.CurrentFolderPath;
         
            // When SetViewModel exists, the annotation flag and image setting come from its live
            // selection. Otherwise the saved "Visualizer_ImageSetting" value is used: FullColor is
            // kept, and any other stored value, compared by enum name, becomes
            // BlackAndWhiteDocument.
            if(ViewModelLocator .GetInstance ().CommonMainViewModel .VisualMainViewModel .SetViewModel !=null)
            {
                serviceModel.IsCaptureWithAnnotation =ViewModelLocator .GetInstance ().CommonMainViewModel .VisualMainViewModel .SetViewModel .IsCaptureWithAnnotation;
                serviceModel.OutputInfo.ImageSetting =ViewModelLocator .GetInstance ().CommonMainViewModel .VisualMainViewModel .SetViewModel .SelectedImageSettingOptionModel .ImageSettingMode ;
            }
            else
            {
                if (LastSettingHelper.ReadValue<ImageSettingEnum>("Visualizer_ImageSetting").ToString() == ImageSettingEnum.FullColor.ToString())
                {
                    serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.FullColor;
                }
                else
                {
                    serviceModel.OutputInfo.ImageSetting = ImageSettingEnum.BlackAndWhiteDocument;
                }
            }
            // Cropping is reset to None before the type branches. Normal, CropScreen, MagicWriting
            // and any other type not matched below are therefore captured without automatic
            // cropping.
            serviceModel.AreaCaptureRect = rect;
            serviceModel.captureType = captureType;
            serviceModel.CroppingModel.Cropping = CroppingEnum.None;
            // The sub-camera's top-left position is copied from the visualizer view model at
            // capture time, so it reflects where that camera currently sits.
            serviceModel.SubCameraTopX = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.GetSubCameraTopx();
            serviceModel.SubCameraTopY = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.GetSubCameraTopY();
            // Stop-motion frames are hidden from the page list. They are redirected to
            // StopMotionViewModel.FileDirectory only when the page has a current folder, and that
            // directory is created first if it is missing. With an empty folder path the frame
            // keeps the empty path.
            if (captureType == CaptureType.StopMotion)
            {
                serviceModel.IsHideInList = true;
                if (!string.IsNullOrEmpty(serviceModel.CurrentNavigationFolderPath))
                {
                    if(!Directory.Exists(StopMotionViewModel.FileDirectory))
                    {
                        Directory.CreateDirectory(StopMotionViewModel.FileDirectory);
                    }
                    serviceModel.CurrentNavigationFolderPath = StopMotionViewModel.FileDirectory;
                }
            }
            else if (captureType == CaptureType.DesktopDetect)
            {
                serviceModel.CroppingModel.Cropping = CroppingEnum.AutomaticDesktop;
            }
            else if (captureType == CaptureType.ManualDetect)
            {
                serviceModel.CroppingModel.Cropping = CroppingEnum.AutomaticDesktop;
                serviceModel.IsManualCropping = true;
            }

            // Hands the finished service model to ExcuteAction along with the page's navigation
            // type and parameters.
            ExcuteAction(Navigation, VisualizerParameter, ToolBarParameter, serviceModel);
        }

        internal void StartVideoClick(object obj)
        {
            // Recording validates the video prefix, not the photo prefix, with the same limit of
            // 30, and stops with the warning if it fails.
            if (!PathHelper.Valid(VisualizerParameter.PrefixForVideo, 30))
            {
                ShowDialogHelper.ShowValidWarn();
                return;
            }
            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(NavigationEnum.Visualizer, VisualizerParameter, ToolBarParameter, string.Empty);
            serviceModel.captureType = CaptureType.Record;
            // PreCapture runs before VisualizerNavigationViewModelService.StartVideoDesk, which
            // receives this view model, Navigation and VisualizerParameter.
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.PreCapture();
            VisualizerNavigationViewModelService.StartVideoDesk(this, Navigation, VisualizerParameter);

        }

        internal void StopVideoClick(object obj)
        {
            // Both the normal and the full-screen stop commands end here. StopMultiRecordEvent
            // calls the same service method directly.
            VisualizerNavigationViewModelService.StopVideoDesk(this);
        }
        internal bool CanStopVideo(object arg)
        {
            // Expects the command parameter to be the view model itself. A null or different
            // argument keeps the stop button disabled. Otherwise stopping is allowed only while
            // nothing is being saved and IsCanStop is true.
            VisualizerNavigationViewModel vm = arg as VisualizerNavigationViewModel;
            if (vm == null)
            {
                return false;
            }
            return !vm.IsBeingSaved && vm.IsCanStop;
        }
        internal bool CanStartVideo(object arg)
        {
            // The argument is ignored. Recording can start only when a VideoManager exists and the
            // device is enabled.
            if (this.VideoManager == null)
            {
                return false;
            }
            return IsDeviceEnabled;
        }

   
        public bool CanSwitchSplit(object arg)
        {
            // Switching the split screen is blocked while IsTiming is true.
            return !IsTiming;
        }

        /// <summary>
        /// Shared by the snapshot, crop-screen, magic-writing, desktop-detect and auto/manual crop
        /// commands.
        /// </summary>
        public bool CanCapture(object arg)
        {
            if(this.VideoManager ==null)
            {
                return false;
            }
            // When App.DevieStateEnum is nonzero, auto crop is checked and the last chosen type is
            // a detect type, every command using this check reports disabled. For example, with
            // DevieStateEnum 1, IsCheckAutoCrop true and captureType DesktopDetect, the result is
            // false even when the device is enabled.
            if(App.DevieStateEnum!=0)
            {
                if (IsCheckAutoCrop && (captureType == CaptureType.DesktopDetect || captureType == CaptureType.ManualDetect))
                    return false;
            }
            
      
            return IsDeviceEnabled &&!IsTiming;
        }

        /// <summary>
        /// Full screen needs a VideoManager that reports a license. It is evaluated again whenever
        /// WPF re-queries command states.
        /// </summary>
        private bool CanFullScreen(object arg)
        {
            if (this.VideoManager == null)
            {
                return false;
            }
            return this.VideoManager.IsLicense;
        }

        //初始化底部按钮框大小
        public void InitCtrSize()
        {
            // Button sizes come from CtrSizeSvc, and the corner radius is half the width. For
            // example, a width of 40 gives a radius of 20 on every corner, so a square button
            // draws as a circle. The height does not enter the radius.
            VBtnWidth = CtrSizeSvc.BootomFucBtnWidth;
            VBtnHeight = CtrSizeSvc.BootomFucBtnHeight;
            double a = VBtnWidth / 2;
            VCornerRadius = new CornerRadius(a, a, a, a);
        }
        //初始化UI
        protected override void InitializedAttribute()
        {
            // Navigation is set to Visualizer before InitModel runs, and NavigationParameter is
            // pointed at VisualizerParameter after it. The re-scan button shows only when
            // IsShowReScan is exactly 1.
            ToolBarParameter.IsOpenLightCrt = false;
            Navigation = NavigationEnum.Visualizer;
            InitModel();
            NavigationParameter = VisualizerParameter;
            ToolBarParameter.IsShowRegScanBtn = App.SoftwareModel.IsShowReScan == 1;

            // Sets the visualizer's tool bar profile. Watermark, mosaic, full window and A3/A4 are
            // hidden, freeze is shown with unfreeze hidden, and the magnifier and all drawing
            // tools are shown.
            ToolBarParameter.WatermarkVisibility=Visibility.Collapsed;
            ToolBarParameter.AddMosaicVisibility =Visibility.Collapsed;
            ToolBarParameter.FreezeVideoVisibility = Visibility.Visible;
            ToolBarParameter.UnFreezeVideoVisibility = Visibility.Collapsed;
            ToolBarParameter.MagnifierVisibility = Visibility.Visible;
            ToolBarParameter.RectangleVisibility = Visibility.Visible;
            ToolBarParameter.StraightLineVisibility = Visibility.Visible;
            ToolBarParameter.ArrowVisibility = Visibility.Visible;
            ToolBarParameter.PencilVisibility = Visibility.Visible;
            ToolBarParameter.InputTextVisibility = Visibility.Visible;
            ToolBarParameter.EraserVisibility = Visibility.Visible;
            ToolBarParameter.BackVisibility = Visibility.Visible;
            ToolBarParameter.FullWindowVisibility = Visibility.Collapsed;
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;

            // The completion lambda captures this instance, so the service's completion handler
            // receives this view model rather than the worker.
            ImageProcessThread = new BackgroundWorker();
            ImageProcessThread.DoWork += VisualizerNavigationViewModelService.ImageProcessThread_DoWork;
            ImageProcessThread.WorkerSupportsCancellation = true;
            ImageProcessThread.RunWorkerCompleted += (s, args) => VisualizerNavigationViewModelService.ImageProcessThread_Completed(this);
                

            // The option lists are built before the prefixes are read. Each initializer stores its
            // restored selection directly on VisualizerParameter.
            InitailizedOutputFormat();
            InitCompression();
            InitailizedNameFormat();
            InitailizedImageSetting();

            // An empty or null saved photo prefix falls back to "IMG_", and a video prefix falls
            // back to "Video_". The stop-motion prefix gets no fallback and may stay empty.
            VisualizerParameter.Prefix = LastSettingHelper.ReadValue<string>("Visualizer_Prefix");
            if (string.IsNullOrEmpty(VisualizerParameter.Prefix))
                VisualizerParameter.Prefix = "IMG_";
            VisualizerParameter.PrefixForVideo = LastSettingHelper.ReadValue<string>("Visualizer_PrefixVideo");
            VisualizerParameter.PrefixForSM = LastSettingHelper.ReadValue<string>("Visualizer_StopMotion_Prefix");
            if (string.IsNullOrEmpty(VisualizerParameter.PrefixForVideo))
                VisualizerParameter.PrefixForVideo = "Video_";
            // The resolution type is fixed to the visualizer type here, and
            // UpdateNavigationParameter enforces it again after copying parameters.
            VisualizerParameter.ResolutionType = ResolutionTypeEnum.VisualizerType;

            // Restores the drawing tool, line style, eraser size and magnifier state from saved
            // settings.
            InitToolBarParam();

            VideoParameter.IsOpenRegScan = true;
            VideoParameter.IsDeviceScale = true;

            LightTimer = new DispatcherTimer();
            LightTimer.Interval = TimeSpan.FromSeconds(1);
            LightTimer.Tick += LightTimer_Tick;

            // The figure-transform button is shown only when the video manager reports that it
            // supports the feature.
            if (this.VideoManager.IsCanFigTrans())
            {
                ToolBarParameter.FigTransVisible = Visibility.Visible;
            }
            else
            {
                ToolBarParameter.FigTransVisible = Visibility.Collapsed;
            }

            GroupTypes.Add(NavigationGroupType.EducationModel);


            // Each optional capture feature is on only when its SoftwareModel value is exactly 1.
            IsOpenTwoHandScale = App.SoftwareModel.IsOpenTwoHandScale == 1;
            IsOpenMagicWritring = App.SoftwareModel.IsOpenMagicWritring == 1;
            IsVisibleStopMotion = App.SoftwareModel.IsVisibleStopMotion == 1;
            IsVisibleDesktopDetect = App.SoftwareModel.IsVisibleDesktopDetect == 1;

            // The popup grows by 65 for each enabled feature on top of 200 + 20, and the offset is
            // minus half the width so the popup stays centred. For example, three enabled features
            // give 200 + 195 + 20 = 415 and an offset of -207.5, and none gives 220 and -110.
            int count = 0;
            if (IsOpenTwoHandScale) count++;
            if (IsOpenMagicWritring) count++;
            if (IsVisibleDesktopDetect) count++;
            if (IsVisibleStopMotion) count++;
            MalCapturePopWidth = 200 + count * 65 + 20;
            MalCaptureHorizontalOffset = -(MalCapturePopWidth / 2);
        }

        private void InitToolBarParam()
        {
            // The saved draw type is applied only when it is not Select. A saved Select therefore
            // leaves DrawType at its current value, and the switch below acts on that value.
            var value = LastSettingHelper.ReadValue<DrawTypeEnum>("Visualizer_SelectBtn");
            if (value != DrawTypeEnum.Select)
                ToolBarParameter.DrawType = LastSettingHelper.ReadValue<DrawTypeEnum>("Visualizer_SelectBtn");
            // Line weight, colour, eraser size and magnifier on/off are restored as stored. The
            // magnifier scale goes through SetMagnifierScale so that exactly one scale flag ends
            // up set.
            ToolBarParameter.ThicknessValue = LastSettingHelper.ReadValue<double>("Visualizer_LineWeight");
            ToolBarParameter.ThickColor = LastSettingHelper.ReadValue<string>("Visualizer_LineColor");
            ToolBarParameter.LastSettingEraserSize = LastSettingHelper.ReadValue<double>("Visualizer_EraserWeight");
            ToolBarParameter.IsOpenMagnifier = LastSettingHelper.ReadValue<bool>("Visualizer_IsOpenMagnifier");
            ThreeStatusScaleEnum magnifierScale = LastSettingHelper.ReadValue<ThreeStatusScaleEnum>("Visualizer_MagnifierScale");
            SetMagnifierScale(magnifierScale);
            // Sets the check flag that matches the draw type. All shape kinds share IsShapeChecked
            // and differ only in LSShapeType, and the three pens share IsPenChecked and differ in
            // PenState. Select and any unlisted type set no flag.
            switch (ToolBarParameter.DrawType)
            {
                case DrawTypeEnum.FigTrans:
                    ToolBarParameter.IsFigTransChecked = true;
                    break;
                case DrawTypeEnum.Move:
                    ToolBarParameter.IsMoveChecked = true;
                    break;
                case DrawTypeEnum.Select:
                    break;
                case DrawTypeEnum.Rectangle:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Rect;
                    break;
                case DrawTypeEnum.SolidRect:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidRect;
                    break;
                case DrawTypeEnum.Ellipse:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Ellipse;
                    break;
                case DrawTypeEnum.SolidEllipse:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidEllipse;
                    break;
                case DrawTypeEnum.SolidTriangle:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.SolidTriangle;
                    break;
                case DrawTypeEnum.Triangle:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Triangle;
                    break;
                case DrawTypeEnum.StraightLine:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.StraightLine;
                    break;
                case DrawTypeEnum.VirtualLine:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.VirtualLine;
                    break;
                case DrawTypeEnum.TwoDirectionArrow:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.TwoDirectionArrow;
                    break;
                case DrawTypeEnum.Arrow:
                    ToolBarParameter.IsShapeChecked = true;
                    ToolBarParameter.LSShapeType = VPShapeTypeEnum.Arrow;
                    break;
                case DrawTypeEnum.Pencil:
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.SmoothPen;
                    break;
                case DrawTypeEnum.DisppearPen:
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.DisaperingInk;
                    break;
                case DrawTypeEnum.HighLighterPen:
                    ToolBarParameter.IsPenChecked = true;
                    ToolBarParameter.PenState = PenStateEnum.HighLightPen;
                    break;
                case DrawTypeEnum.InputText:
                    ToolBarParameter.IsInputChecked = true;
                    break;
                case DrawTypeEnum.Eraser:
                    ToolBarParameter.IsEraserChecked = true;
                    break;
            }
        }

        private void SetMagnifierScale(ThreeStatusScaleEnum magnifierScale)
        {
            // Each of the three known values sets its own flag and clears the other two. Any other
            // value leaves all three flags unchanged, and SetMagnifierScaleToLastsetting then
            // reads them back in its Max, Mid, Min order.
            switch (magnifierScale)
            {

                case ThreeStatusScaleEnum.Mini:
                    ToolBarParameter.MinMagnifierScale = true;
                    ToolBarParameter.MidMagnifierScale = false;
                    ToolBarParameter.MaxMagnifierScale = false;
                    break;
                case ThreeStatusScaleEnum.Mid:
                    ToolBarParameter.MidMagnifierScale = true;
                    ToolBarParameter.MaxMagnifierScale = false;
                    ToolBarParameter.MinMagnifierScale = false;
                    break;
                case ThreeStatusScaleEnum.Max:
                    ToolBarParameter.MaxMagnifierScale = true;
                    ToolBarParameter.MinMagnifierScale = false;
                    ToolBarParameter.MidMagnifierScale = false;
                    break;
            }
        }

        private void SwitchSplitScreen(object e)
        {
            // Publishes with null arguments, so subscribers only learn that a horizontal/vertical
            // split switch was requested.
            EventAggregator<SplitSreenHVChangedEventArg>.Instance.Publish(this, null);
        }

        private void LightTimer_Tick(object sender, EventArgs e)
        {
            // Fires every second once LightTimer is started, and passes this view model to the
            // service's light handling.
            VisualizerNavigationViewModelService.ForLight(this);
        }
        private void CropScreenCapture(object e)
        {
            // Crop-screen capture uses the default area, and Capture leaves its cropping at None.
            Capture(CaptureType.CropScreen, new Int32Rect());
        }

        private void StopMontionCapture(object e)
        {
            // StopMontionCommand is created without a can-execute check, so stop-motion frames are
            // not gated by CanCapture.
            Capture(CaptureType.StopMotion, new Int32Rect());
        }

        private void CaptureTypeChangedClick(object e)
        {
            // Closes the capture-mode popup first. The parameter must be a boxed CaptureType for
            // the cast to succeed.
            IsOpenMalCapture = false;
            CaptureType curType = (CaptureType)e;
            // With auto crop checked, either detect choice becomes DesktopDetect. For example,
            // choosing ManualDetect stores and publishes DesktopDetect. The stored value is what
            // CanCapture later reads.
            if (IsCheckAutoCrop && (curType == CaptureType.DesktopDetect || curType ==CaptureType.ManualDetect))
            {
                curType = CaptureType.DesktopDetect;             
            }

            captureType = curType;
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Publish(this, new CaptureTypeChangedEventArg()
            {
                CaptureType = curType
            });
        }

        private void DesktopDetectCapture(object e)
        {
            Capture(CaptureType.DesktopDetect, new Int32Rect());
        }

        private void MagicWritingCapture(object e)
        {
            Capture(CaptureType.MagicWriting, new Int32Rect());
        }

        private void MACropCapture(object e)
        {
            // Unchecked auto crop sends a ManualDetect capture, which Capture marks for manual
            // cropping. Checked auto crop sends DesktopDetect.
            if(!IsCheckAutoCrop)
                Capture(CaptureType.ManualDetect, new Int32Rect());
            else
                Capture(CaptureType.DesktopDetect, new Int32Rect());
        }

        private void AutoCropChecked(EventCommandParameter parameter)
        {
            // Sets the label to the manual-crop text and announces DesktopDetect. Neither this nor
            // ManualDetectCapture changes captureType or IsCheckAutoCrop.
            CropTypeText = LanguageHelper.CurrentPackage["CUTMANUALKEY"];
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Publish(this, new CaptureTypeChangedEventArg()
            {
                CaptureType = CaptureType.DesktopDetect
            });
        }

        private void ManualDetectCapture(EventCommandParameter parameter)
        {
            // The mirror of AutoCropChecked: it shows the auto-crop text and announces
            // ManualDetect.
            CropTypeText = LanguageHelper.CurrentPackage["Key_AutoCropText"];
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Publish(this, new CaptureTypeChangedEventArg()
            {
                CaptureType = CaptureType.ManualDetect
            });
        }

        protected override void InitializedCommand()
        {
            // Still-capture commands share CanCapture. The full-screen start and stop commands
            // reuse the same handlers but have no can-execute check, unlike StartVideoCommand and
            // StopVideoCommand.
            ManualCropCheckedCommand = new DelegateCommand<EventCommandParameter>(ManualDetectCapture);
            AutoCropCheckedCommand = new DelegateCommand<EventCommandParameter>(AutoCropChecked);
            MACropCaptureCommand = new DelegateCommand<object>(MACropCapture, CanCapture);
            MagicWritingCaptureCommand = new DelegateCommand<object>(MagicWritingCapture, CanCapture);
            CropScreenCommand = new DelegateCommand<object>(CropScreenCapture, CanCapture);
            DesktopDetectCaptureCommand = new DelegateCommand<object>(DesktopDetectCapture, CanCapture);
            // Ignores the command parameter and calls TuringPic on the visualizer view model.
            TuringPicCommand = new DelegateCommand<object>(o => ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.TuringPic());
            CaptureTypeChangedCommand = new DelegateCommand<object>(CaptureTypeChangedClick);
            StopMontionCommand = new DelegateCommand<object>(StopMontionCapture);
            OutputFormatChangedCommand = new DelegateCommand<object>(OutputFormatChanged);
            OutputFormatChangedCommandForVideo = new DelegateCommand<object>(OutputFormatChangedForVideo);
            ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedImageSettingChanged);
            FullScreenCommand = new DelegateCommand<object>(FullScreenClick, CanFullScreen);
            CaptureCommand = new DelegateCommand<object>(CaptureClick, CanCapture);
            StartVideoCommand = new DelegateCommand<object>(StartVideoClick, CanStartVideo);
            StopVideoCommand = new DelegateCommand<object>(StopVideoClick, CanStopVideo);
            WinMiniCommand = new DelegateCommand<EventCommandParameter>(WinMiniClick);
            FullScreenStartVideoCommand = new DelegateCommand<object>(StartVideoClick);
            FullScreenStopVideoCommand = new DelegateCommand<object>(StopVideoClick);
            SwitchSplitScreenCommand = new DelegateCommand<object>(SwitchSplitScreen, CanSwitchSplit);
            // Subscribes to device visibility, license changes and multi-record stop events, so
            // those publishers can update this view model after commands are created.
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Event += VDeviceShowChangedEvent;
            EventAggregator<VideoLecenseChangedArg>.Instance.Event += VideoLecenseChanged;
            EventAggregator<StopMultiRecordEventArgs>.Instance.Event += this.StopMultiRecordEvent;
        }

        private void StopMultiRecordEvent(object sender, StopMultiRecordEventArgs e)
        {
            // Stops only when the stop button is visible, meaning a recording started from this
            // page is showing its stop control. Otherwise the event is ignored.
            if (this.StopVideoVisibility == Visibility.Visible)
            {
                VisualizerNavigationViewModelService.StopVideoDesk(this);
            }
        }


        private void VideoLecenseChanged(object sender, VideoLecenseChangedArg e)
        {
            // The shade layer covers the page while the video license is missing, and is removed
            // when the license becomes valid.
            this.ShadeLayer = !e.IsLencense;
        }
          #region 设备事件

        private void VDeviceShowChangedEvent(object arg1, VDeviceShowChangedEventArg arg2)
        {
            // The update is queued on the application dispatcher, so it runs asynchronously on the
            // UI thread. InvalidateRequerySuggested then asks WPF's CommandManager to re-run the
            // can-execute checks, so the capture and recording buttons follow the new device
            // state.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                IsDeviceEnabled = arg2.IsShow;
                CommandManager.InvalidateRequerySuggested();
            })
            );

        }
        #endregion

         #region 方法

        public bool WorkerCalcel = false;

        /// <summary>
        /// The three capture-pipeline hooks pass the service model and this view model to
        /// VisualizerNavigationViewModelService and return its result unchanged.
        /// </summary>
        public override bool BeforeCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return VisualizerNavigationViewModelService.BeforeCapture(serviceModel, this);
        }
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return VisualizerNavigationViewModelService.CaptureM(serviceModel, this);
        }
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            VisualizerNavigationViewModelService.AfterCapture(serviceModel, this);
        }
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            // After the base copies parameters from the other view model, the resolution type is
            // forced back to the visualizer type.
            base.UpdateNavigationParameter(srcVm);
            NavigationParameter.ResolutionType = ResolutionTypeEnum.VisualizerType;
        }
        //语言切换
        protected override void RegisterLanguageHandle()
        {
            // Re-reads every label from the current language. CropTypeText is reset to the
            // manual-crop text, the same text AutoCropChecked sets.
            ToolTip = LanguageSetHelper.GetLanguage(GenericKey.Key_NavigationToolTips_Visualizer);
            OutputFormatName = LanguageSetHelper.GetLanguage(GenericKey.Key_OutputFormatForPhoto);
            ImageSettingName = LanguageSetHelper.GetLanguage("Key_ImageSettings");
            PrefixName = LanguageSetHelper.GetLanguage("Key_Prefix");
            OutputFormatNameForVideo = LanguageSetHelper.GetLanguage(GenericKey.Key_OutputFormatForVideo);
            AudioName = LanguageSetHelper.GetLanguage("Key_VideoNavigation_Audio");
            NameFormatName = LanguageSetHelper.GetLanguage("Key_NamedBy");
            FullScreenName = LanguageSetHelper.GetLanguage(GenericKey.Key_FullScreen);
            CaptureButtonText = LanguageSetHelper.GetLanguage("Key_SnapshotText");
            StopVideoButtonText = LanguageSetHelper.GetLanguage("VIDEOFUNCTIONSTOPKEY");
            VideoButtonText = LanguageSetHelper.GetLanguage("VIDEOFUNCTIONRECORDTKEY");
      
            SwitchSplitScreenText = LanguageSetHelper.GetLanguage("Key_SwitchSplitScreenText");

            DocumentText = LanguageSetHelper.GetLanguage("Key_NavigationBar_Document");
            StopMotionText = LanguageSetHelper.GetLanguage("Key_StopMotionText");
            StopMotionShotText = LanguageSetHelper.GetLanguage("StopMotionShotText");
            ExportText = LanguageSetHelper.GetLanguage("Key_ExportSetting_Export");
            CropTypeText = LanguageSetHelper.GetLanguage("CUTMANUALKEY");
            //改变控件语言后，需要更新对应语言
            UpdateOptionDisplayName(OutputFormatOptionModels);
            // The option lists keep their selections, and only their display names are refreshed
            // in the new language.
            UpdateOptionDisplayName(OutputFormatOptionModelsForVideo);
            UpdateOptionDisplayName(ImageSettingOptionModels);
            UpdateOptionDisplayName(NameFormatOptionModels);
        }
        #endregion
    }
    #endregion
}
