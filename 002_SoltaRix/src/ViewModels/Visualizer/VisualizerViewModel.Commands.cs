/*
 * Wires the visualizer view model to the rest of the application and to the camera device layer.
 * It subscribes handlers to application-wide EventAggregator events and to the operating system's
 * session-switch event. It builds the DelegateCommand objects the view binds to and fills the
 * localized label properties. It also implements the backlight, frequency and touch-manipulation
 * handlers. Those handlers resolve their target model from the id passed as the command parameter
 * and fall back to the first sub-item of the first visualizer model. Backlight values flow from
 * the camera SDK into the model in OpenBacklightSet, and back to the device in BacklightChanged.
 */
using System;
using System.Linq;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Enums.VP;
using SoltaRix.Models.Visualizer;
using System.Windows;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Helpers;
using System.Threading.Tasks;
using SoltaRix.Views.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using System.Windows.Input;
using System.Windows.Controls;
using LanleVel.Controls.Transforms;
using System.Windows.Threading;
using SoltaRix.EventHandlers.Capture;
using LanleVel.Log;
using Microsoft.Win32;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel:BaseViewModel,ISizeOptionModel
    {
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            #region 属性
            //电子黑白板
            EventAggregator<ArialStatusChangedEventArg>.Instance.Event += ArialStatusChangedEvent;
            // Whiteboard save requests are handled by WBSaveEvent.
            EventAggregator<WBSaveEventArg>.Instance.Event += WBSaveEvent;
            //幕布状态
            EventAggregator<CurTainStatusChangedEventArg>.Instance.Event += CurTainStatusChangedEvent;
            //视频录制状态
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += VideoRecordStatusChangedEvent;
            // Changes carried by YNModelChangedEventArg are handled by YNModelChangedEvent.
            EventAggregator<YNModelChangedEventArg>.Instance.Event += YNModelChangedEvent;
            //形状、遮罩
            EventAggregator<MaskStatusChangedEventArg>.Instance.Event += MaskStatusChangedEvent;
            // Video focus-state notifications are handled alongside the mask events.
            EventAggregator<VideoFocusStateChangedEventArg>.Instance.Event += VideoFocusStateChangedEvent;
            //切换档位
            EventAggregator<ListVideoResolutionChangedEventArg>.Instance.Event += ListVideoResolutionChangedEvent;
            //分屏方式
            EventAggregator<SplitStyleChangedEventArg>.Instance.Event += SplitStyleChangedEvent;
            //分屏策略
            EventAggregator<SplitStatusChangedEventArg>.Instance.Event += SplitStatusChangedEvent;
            //画中画
            EventAggregator<PIPChangedEventArg>.Instance.Event += PIPChangedEvent;
            // Navigation-bar selection changes reach this view model through
            // NavigationSelectionChanged.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += NavigationSelectionChanged;
            //重置视图
            EventAggregator<RefreshViewEventArg>.Instance.Event += RefreshView;
            //删除页
            EventAggregator<RemoveOneWhitePageEventArg>.Instance.Event += RemoveOneWhitePageEvent;
            //涂鸦方式
            EventAggregator<DarwTypeEventArg>.Instance.Event += DarwTypeEvent;
            //上一笔
            EventAggregator<DrawBackEventArg> .Instance.Event += DrawBackEvent;
            //放大镜
            EventAggregator<MagnifierEventArg>.Instance.Event += MagnifierEvent;
            //橡皮大小变化
            EventAggregator<EraserWidthChangedArg>.Instance.Event += EraserWidthChanged;
            //放大镜比例变化
            EventAggregator<SoltaRix.EventHandlers.ToolBar.VideoMagnifierScaleEventArg>.Instance.Event += MagnifierScaleChanged;
            //重新设置设备
            EventAggregator<ReSetDevicesEventArg>.Instance.Event += ReSetDevicesEvent;
            //全屏显示
            EventAggregator<VPFullScreenEventArg>.Instance.Event += VPFullScreenEvent;
            // The full-screen tool panel is shown or hidden (its minimise button hides it).
            EventAggregator<SoltaRix.EventHandlers.FullScreenUCVitibilityArg>.Instance.Event += (s, e) =>
                FullSreenUCVisibility = e.IsShow ? Visibility.Visible : Visibility.Collapsed;
            //右侧列表选中变化
            EventAggregator<VPNavigationSelectedChangedArg>.Instance.Event += VPNavigationSelectedChanged;
            //分屏数量变化
            EventAggregator<SplitGridNumChangedEventArg>.Instance.Event += SplitGridNumChangedEvent;
            // The SplitSreenHV event is handled separately from the grid-count change above.
            EventAggregator<SplitSreenHVChangedEventArg>.Instance.Event += SplitSreenHVChangedEvent;
            //设备连接状态变化
            EventAggregator<DeviceStateChangedEventArg>.Instance.Event += DeviceStateChangedEvent;
            //白板色变化
            EventAggregator<WhiteBorderColorChangedEventArg>.Instance.Event += WhiteBorderColorChangedEvent;
            //白板面板状态变化
            EventAggregator<WBPanelStateChangedEventArg>.Instance.Event += WBPanelStateChangedEvent;
            //增加页
            EventAggregator<AddOneWhitePageEventArg>.Instance.Event += AddOneWhitePageEvent;
            //白板页变化
            EventAggregator<WhitePageChangedEventArg>.Instance.Event += WhitePageChangedEvent;
            //保存单页白板
            EventAggregator<SaveOneWhiteBorderEventArg>.Instance.Event += SaveOneWhiteBorderEvent;
            //视频设备显示变化
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Event += VDeviceShowChangedEvent;
            //文件夹状态
            EventAggregator<FolderStateEventArg>.Instance.Event += FolderStateEvent;
            //锁屏或解锁事件
            SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
            //捕获模式
            EventAggregator<CaptureTypeChangedEventArg>.Instance.Event += CaptureTypeChangedEvent;
            // Enabling or disabling of the device and resolution choices arrives through
            // DevsAndResolutionsEnableEvent.
            EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Event += DevsAndResolutionsEnableEvent;
            #endregion
            #region 命令
            //点击图片
            OBDSelectedCommand = new DelegateCommand<EventCommandParameter>(OBDSelected);
            //拖拽
            MouseUpForDargCommand = new DelegateCommand<EventCommandParameter>(MouseUpForDarg);
            //删除操作
            DeleteOneCommad = new DelegateCommand<object>(DeleteOne);
            //X坐标
            XChangeCommand = new DelegateCommand<object>(XChange);
            //Y坐标
            YChangeCommand = new DelegateCommand<object>(YChange);
            //右旋转
            RightRateCommand = new DelegateCommand<object>(RightRate);
            //左旋转
            LeftRateCommand = new DelegateCommand<object>(LeftRate);
            //放大
            ZoomInCommand = new DelegateCommand<object>(ZoomIn);
            //缩小
            ZoomOutCommand = new DelegateCommand<object>(ZoomOut);
            //冻结视频
            FreeZeenVideoCommand = new DelegateCommand<object>(FreeZeenVideo);
            //适应屏幕
            FitScreenCommand = new DelegateCommand<object>(FitScreen);
            //自动对焦
            FousCommand = new DelegateCommand<object>(Fous);
            //关闭图形遮罩
            FigureMaskCloseCommand = new DelegateCommand<object>(FigureMaskClose);
            //关闭椭圆遮罩
            EllispeMaskCloseCommand = new DelegateCommand<object>(EllispeMaskClose);
            //切换子摄像头
            SubCameraSelectChangedCommand = new DelegateCommand<EventCommandParameter>(SubCameraSelectChanged);
            //退出全屏
            QuitFullScreenCommand = new DelegateCommand<EventCommandParameter>(QuitFullScreen);
            //显示工具条
            ShowToolBarCommand = new DelegateCommand<EventCommandParameter>(ShowToolBar);
            //隐藏工具条
            HideToolBarCommand = new DelegateCommand<EventCommandParameter>(HideToolBar);
            //初始化
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            //显示文件夹
            ShowFolderCheckedCommand = new DelegateCommand<EventCommandParameter>(ShowFolderChecked);
            //隐藏文件夹
            HideFolderCheckedCommad = new DelegateCommand<EventCommandParameter>(HideFolderChecked);
            //选择视频
            SelectCameraCommand = new DelegateCommand<EventCommandParameter>(SelectCamera);
            //选择视频档位
            SelectResolutionCommand = new DelegateCommand<EventCommandParameter>(SelectResolution);
            //将展台状态设置为视频状态
            SwitchToVideoCommand = new DelegateCommand<object>(SwitchToVideo);
            //退出放大镜状态回到当前状态
            CloseMagiferCommand = new DelegateCommand<object>(CloseMagifer);
            //点灯
            LampCommand = new DelegateCommand<object>(Lamp);
            // ResetBrightness takes a plain object parameter, while the brightness change and open
            // commands receive the raw event through EventCommandParameter.
            ResetBrightnessCommand = new DelegateCommand<object>(ResetBrightness);
            BrightnessChangedCommand = new DelegateCommand<EventCommandParameter>(BrightnessChanged);
            OpenBrughtnessSetCommand = new DelegateCommand<EventCommandParameter>(OpenBrughtnessSet);
            // The sub-menu, rotation and scale commands are also bound to view events and get the
            // sender and event args wrapped in EventCommandParameter.
            OpenSubMenuCheckedCommand = new DelegateCommand<EventCommandParameter>(OpenSubMenuChecked);
            SelectRotateCommand = new DelegateCommand<EventCommandParameter>(SelectRotate);
            ScaleValueChangedCommand = new DelegateCommand<EventCommandParameter>(ScaleValueChanged);
            OpenScaleSetCommand = new DelegateCommand<EventCommandParameter>(OpenScaleSet);
            // Mouse-driven scaling has its own handler, separate from the slider-driven
            // ScaleValueChanged.
            Mouse_ScaleChangedCommand = new DelegateCommand<EventCommandParameter>(Mouse_ScaleChanged);
            OpenRotateSetCommand = new DelegateCommand<EventCommandParameter>(OpenRotateSet);
            // The preview touch handlers and the mouse handlers below are separate command sets.
            M_PreviewTouchDownCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchDown);
            M_PreviewTouchMoveCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchMove);
            M_PreviewTouchUpCommand = new DelegateCommand<EventCommandParameter>(M_PreviewTouchUp);
            Mouse_ButtonDownCommand = new DelegateCommand<EventCommandParameter>(Mouse_ButtonDown);
            Mouse_MoveCommand = new DelegateCommand<EventCommandParameter>(Mouse_Move);
            Mouse_UpCommand = new DelegateCommand<EventCommandParameter>(Mouse_Up);
            // The area-capture commands open and close a region capture over the view.
            AerialLoadCommand = new DelegateCommand<EventCommandParameter>(AerialLoad);
            AreaCaptureCommand = new DelegateCommand<EventCommandParameter>(AreaCapture);
            CloseAreaCaptureCommand = new DelegateCommand<EventCommandParameter>(CloseAreaCapture);
            // WPF raises ManipulationStarting first, then ManipulationStarted, repeated
            // ManipulationDelta and finally ManipulationCompleted. Starting is where the allowed
            // modes and the container are set.
            ManipulationStartedCommand = new DelegateCommand<EventCommandParameter>(ManipulationStarted);
            ManipulationDeltaCommand = new DelegateCommand<EventCommandParameter>(ManipulationDelta);
            ManipulationCompletedCommand = new DelegateCommand<EventCommandParameter>(ManipulationCompleted);
            ManipulationStartingCommand = new DelegateCommand<EventCommandParameter>(ManipulationStarting);
            HZChangedCommand = new DelegateCommand<EventCommandParameter>(HZChanged);
            // OpenBacklightSet loads the device's current, default, min and max backlight into the
            // model. It is what gives BacklightChanged and ResetBacklight meaningful values to
            // work with.
            OpenBacklightSetCommand = new DelegateCommand<EventCommandParameter>(OpenBacklightSet);
            BacklightChangedCommand = new DelegateCommand<EventCommandParameter>(BacklightChanged);
            ResetBacklightCommand = new DelegateCommand<object>(ResetBacklight);
            #endregion
        }

        /// <summary>
        /// 初始化语言
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Most keys are literal strings, and the freeze label uses a GenericKey constant. Each
            // label is read from whichever package LanguageHelper currently holds.
            FitScreenText = LanguageHelper.CurrentPackage["OPTIMALKEY"];
            FousText = LanguageHelper.CurrentPackage["FOCUSKEY"];
            FreezeVideoText = LanguageHelper.CurrentPackage[GenericKey.Key_Visualizer_FreezeVideo];
            ZoomOutText = LanguageHelper.CurrentPackage["ZOOMOUTKEY"];
            ZoomInText = LanguageHelper.CurrentPackage["ZOOMINKEY"];
            RightRateText = LanguageHelper.CurrentPackage["RIGHTROTATEKEY"];
            LeftRateText = LanguageHelper.CurrentPackage["LEFTROTATEKEY"];
            HFlipText= LanguageHelper.CurrentPackage["Key_Visualizer_HFlipText"];
            VFlipText = LanguageHelper.CurrentPackage["Key_Visualizer_VFlipText"];
            EmptyTip= LanguageHelper.CurrentPackage["Key_Visualizer_EmptyTip"];
            LoadDetailsText = LanguageHelper.CurrentPackage["LOADTDETAILS"];
            LoadText = LanguageHelper.CurrentPackage["LOADTEXT"];
            SwitchToVideoText = LanguageHelper.CurrentPackage["SWITCHTOVIDEOTEXT"];
            CameraSelectText = LanguageHelper.CurrentPackage["DEVICECHOICEKEY"];
            SelectResolutionText = LanguageHelper.CurrentPackage["RESOLUTIONKEY"];
            LampText = LanguageHelper.CurrentPackage["Key_LampText"];
            BrightnessText = LanguageHelper.CurrentPackage["Key_BrightnessText"];
            RotateText = LanguageHelper.CurrentPackage["ROTATEKEY"];
            ScaleText = LanguageHelper.CurrentPackage["Key_ScaleText"];
            ResetText = LanguageHelper.CurrentPackage["Key_ResetText"];
            BacklightText = LanguageHelper.CurrentPackage["Key_BacklightText"];
            // The rotation label is set through UpdateRotateText rather than a direct package
            // lookup.
            UpdateRotateText();
        }

        #region ISizeOptionModel成员

        /// <summary>
        /// Provides the ISizeOptionModel caller with the view model's CurrentCaptureType.
        /// </summary>
        public CaptureType GetCaptype()
        {
            return CurrentCaptureType;
        }

        #endregion

        #region 设置背光
        /// <summary>
        /// 背光重置回默认值
        /// </summary>
        /// <param name="obj"></param>
        void ResetBacklight(object obj)
        {
            // A null parameter throws here, before the fallback below is reached.
            var type = obj.ToString();
            var model = GetItemById(type);
            if (model == null)
            {
                // Falling back to the first sub-item throws if VisualizerModels is empty. If that
                // first model has no sub-items, model stays null and the next line throws.
                model = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (model.IsVideoModel)
            {
                if (model.IsOpenBacklight)
                {
                    // Key must be a valid index into DeviceList. For example, Key 2 needs a Count
                    // of at least 3, so a Count of 2 returns without changes.
                    if (model.Key < 0 || DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count < model.Key + 1)
                    {
                        return;
                    }
                    // Only the model's BacklightValue is assigned here; this method makes no SDK
                    // call itself. The default is whatever OpenBacklightSet last read from the
                    // device.
                    model.BacklightValue = model.DefaultBacklightValue;
                }
            }
        }
        /// <summary>
        /// 背光值变化
        /// </summary>
        /// <param name="parameter"></param>
        void BacklightChanged(EventCommandParameter parameter)
        {
            // The model id comes from parameter.Parameter, so a null Parameter throws.
            var type = parameter.Parameter.ToString();
            var model = GetItemById(type);
            if (model == null)
            {
                model = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (model.IsVideoModel)
            {
                if (model.IsOpenBacklight)
                {
                    // This is the same device-index check as in ResetBacklight. Nothing is sent
                    // when the model's Key has no matching device.
                    if (model.Key < 0 || DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count < model.Key + 1)
                    {
                        return;
                    }
                    var device = DeviceListOps.Instance.DeviceList[model.Key];
                    int para = 0;
                    // These are the same numeric arguments OpenBacklightSet passes to
                    // camGetVideoParameter, so the read and the write address the same device
                    // setting.
                    int cameraIndex = 8;
                    int flag = 0;
                    // The value is copied into a local before the task starts, so the background
                    // call sends the value at the moment of the change. If BacklightValue holds a
                    // fraction, the int cast drops it, so 12.7 is sent as 12.
                    int toSetValue = (int)model.BacklightValue;
                    // The SDK call runs on a thread-pool task so the UI thread is not blocked.
                    // Each change starts its own task, and nothing here orders one task against
                    // another.
                    Task.Factory.StartNew(() => {
                        CamSDKHelper.camSetVideoParameter(device.CurrentDevice.Key, para, cameraIndex, toSetValue, flag);
                    });
                }
            }
        }
        /// <summary>
        /// 获得背光值
        /// </summary>
        /// <param name="parameter"></param>
        void OpenBacklightSet(EventCommandParameter parameter)
        {
            var type = parameter.Parameter.ToString();
            var model = GetItemById(type);

            if (model == null)
            {
                model = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            // Unlike the other backlight handlers, this one does not check IsOpenBacklight before
            // touching the device.
            if (model.IsVideoModel)
            {
                if (model.Key < 0 || DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count < model.Key + 1)
                {
                    return;
                }
                var tarDevice = DeviceListOps.Instance.DeviceList[model.Key];
                int para = 0;
                int cameraIndex = 8;
                int minValue = 0;
                int maxValue = 0;
                int currentValue = 0;
                int defaultValue = 0;
                int flag = 0;
                // This call runs synchronously on the calling thread. Any ref value the SDK does
                // not write stays 0.
                CamSDKHelper.camGetVideoParameter(tarDevice.CurrentDevice.Key, para, cameraIndex,
                        ref minValue, ref maxValue, ref currentValue, ref defaultValue, ref flag);
                // These four assignments give the model the range and default that the backlight
                // slider and ResetBacklight rely on.
                model.BacklightValue = currentValue;
                model.DefaultBacklightValue = defaultValue;
                model.MinBacklight = minValue;
                model.MaxBacklight = maxValue;
            }
        }
        /// <summary>
        /// 视频频率变化
        /// </summary>
        /// <param name="parameter"></param>
        void HZChanged(EventCommandParameter parameter){
            // HZChanged resolves its model the same way as the backlight handlers, with the same
            // fallback.
            var type = parameter.Parameter.ToString();
            var model = GetItemById(type);
            if (model == null)
            {
                model = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (model.IsVideoModel)
            {
                // Event args of any other type make the handler return without changing the
                // frequency.
                var data = parameter.EventArgs as HZChangedEventArgs;
                if (data == null)
                {
                    return;
                }
                // The chosen frequency is passed on through the model's SetFrequency method.
                model.SetFrequency(data.Frequency);
            }
        }
        #endregion

        void ManipulationStarting(EventCommandParameter parameter)
        {
            // If the sender is not a FrameworkElement, sender is null and the manipulation
            // container is cleared.
            FrameworkElement sender = parameter.Sender as FrameworkElement;
            ManipulationStartingEventArgs e = parameter.EventArgs as ManipulationStartingEventArgs;

            // Rotation is left out of the allowed modes, so rotating fingers produce only
            // translation and scale deltas. If the event args are not
            // ManipulationStartingEventArgs, e is null and this line throws.
            e.Mode = ManipulationModes.TranslateX |
                     ManipulationModes.TranslateY |
                     ManipulationModes.Scale;

            e.ManipulationContainer = sender;
            // With single touch disabled, one finger does not start a manipulation. Only gestures
            // with two or more contacts reach the handlers that follow.
            e.IsSingleTouchEnabled = false;
        }
        /// <summary>
        /// 触控操作开始
        /// </summary>
        /// <param name="parameter"></param>
        void ManipulationStarted(EventCommandParameter parameter)
        {
            ManipulationStartedEventArgs e = parameter.EventArgs as ManipulationStartedEventArgs;
            // Exactly two contacts set Double, and more than two set Manital. Any other count
            // leaves manipulationEnum at its previous value. Count() enumerates the manipulators
            // again for each comparison.
            if (e.Manipulators.Count() == 2)
            {
                manipulationEnum = ManipulationEnum.Double;
            }
            else if (e.Manipulators.Count() > 2)
            {
                manipulationEnum = ManipulationEnum.Manital;
            }
        }
    }
}
