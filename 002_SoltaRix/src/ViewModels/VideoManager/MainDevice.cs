/*
 * The main camera's view model: it opens and closes the device through the video manager service
 * and turns camera frames into preview updates. OpenCamera picks the window handle from
 * DeviceOpManager.DeviceListModel. When an open succeeds, OpenDeviceSucessed runs the
 * DeviceOpManager probes, chooses format and resolution, and sets the application's connection
 * state from the device's WLAN type. ReleaseWorkingResource closes the device recorded in
 * _lastDevice. Both frame callbacks drop frames while DeviceOpManager.IsDrawing is false, and they
 * differ in what they publish.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Models.VideoManager;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.Services.Windows;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using System;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Models;
using System.Windows;
using SoltaRix.Helpers;
using LanleVel.Log;
using SoltaRix.EventHandlers.VisualizerPanel;

namespace SoltaRix.ViewModels.VideoManager
{
    public class MainDevice : BaseDevice
    {
        /// <summary>
        /// Starts as an empty model and is filled with each drawn frame's size.
        /// </summary>
        private ResolutionModel currentPreviewResolution = new ResolutionModel();

        /// <summary>
        /// 当前预览区域视频的图像高宽
        /// </summary>
        public ResolutionModel CurrentPreviewResolution
        {
            get { return currentPreviewResolution; }
            set { currentPreviewResolution = value; RaisePropertyChanged("CurrentPreviewResolution"); }
        }

        private Boolean isNeedConvetToA5 = false;

        /// <summary>
        /// Every main device draws through a BGR24 frame drawer, and preViewType becomes
        /// PreviewImageFormat.
        /// </summary>
        public MainDevice(int preViewType)
        {
            _mainDrawFrame = new VideoManagerServiceDrawFrameBGR24();
            PreviewImageFormat = preViewType;   
        }

        /// <summary>
        /// Its value is passed as the last argument of DrawFrame in OnMainCameraFrameReceived.
        /// </summary>
        public Boolean IsNeedConvertToA5
        {
            get { return isNeedConvetToA5; }
            set { isNeedConvetToA5 = value; RaisePropertyChanged("IsNeedConvertToA5"); }
        }

        /// <summary>
        /// Set by DeviceOpManager.SetVideoParamter. ReleaseWorkingResource closes this device
        /// rather than CurrentDevice.
        /// </summary>
        public DeviceModel _lastDevice = null;

        /// <summary>
        /// Records that the user asked for the light. OpenLight switches the light on without
        /// isNeedRecord only when this is true.
        /// </summary>
        public bool IsUseOpenLight = false;

        /// <summary>
        /// 关闭摄像头
        /// </summary>
        public void CloseCamera()
        {
            if (IsDeviceOpened)
            {
                // isSetting stays true only for the duration of the close call.
                isSetting = true;
                _iVideoManagerService.CloseDevice(CurrentDevice);
                IsDeviceOpened = false;
                isSetting = false;
            }
        }

        /// <summary>
        /// 主扫打开摄像头
        /// </summary>
        public override bool OpenCamera(int cWidth = 0, int cHeight = 0, int videoFormat = 0)
        {
            // An already open device returns true without reopening or re-probing.
            if (IsDeviceOpened)
            {
                return true;
            }
            bool isSuccess = false;
            //主扫标记状态通知
            if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.Normal)
            {
                isSuccess = OnCurrentDeviceChanged(CurrentDevice, cWidth, cHeight, videoFormat, _mainHandle);
            }
            else //副扫标记状态通知
            {
                isSuccess = OnCurrentDeviceChanged(CurrentDevice, cWidth, cHeight, videoFormat, _mainHandle2);
            }
            // On failure CurrentDevice is replaced by an empty model, so the failed device is no
            // longer current.
            if (!isSuccess)
            {
                CurrentDevice = new DeviceModel();
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 设置主摄像头滤频
        /// </summary>
        /// <param name="frequency"></param>
        public void SetFrequency(int frequency)
        {
            // A negative key means no device, and the call is ignored. Frequency is updated
            // without checking the SDK result.
            if (CurrentDevice.Key >= 0)
            {
                CamSDKHelper.camSetVideoParameter(CurrentDevice.Key, 0, 13, frequency, 0);
                Frequency = frequency;
            }
        }

        public override void OpenDeviceSucessed(int cWidth, int cHeight, int videoFormat)
        {
            // The probes run before SetVideoParamter and before App.DevieStateEnum is set below.
            // The ones that test for USB therefore see the state left by the previous open.
            DeviceOpManager.GetFrequency(this);
            DeviceOpManager.SetSupportDeviceRotate(this);
            DeviceOpManager.SetSupportDeviceScale(this);
            DeviceOpManager.SetSupportBrightness(this);
            DeviceOpManager.SetSupportBackLight(this);
            DeviceOpManager.SetSupportLamp(this);
            DeviceOpManager.SetSupportPTZ(this);
            DeviceOpManager.SetIsDoubleCamera(this);
            DeviceOpManager.SetLightCtrl(this);
            DeviceOpManager.IsKCamera(this);
            DeviceOpManager.GetIsAutoCaptrue(this);
            DeviceOpManager.SetVideoParamter(this, cWidth, cHeight, videoFormat);
            ErrorCode = CmCaptureErrorCodeEnum.ERR_NONE;
            IsDeviceOpened = true;
            isSetting = false;
            // 设置工具栏设备类型

            switch (CurrentDevice.WlanType)
            {
                // Unknow becomes USB, and AP and STA keep their names. Any other WlanType value
                // leaves App.DevieStateEnum unchanged.
                case WlanTypeEnum.Unknow:
                    App.DevieStateEnum = DevieStateEnum.USB;
                    break;
                case WlanTypeEnum.AP:
                    App.DevieStateEnum = DevieStateEnum.AP;
                    break;
                case WlanTypeEnum.STA:
                    App.DevieStateEnum = DevieStateEnum.STA;
                    break;
            }
            // The toolbar is refreshed after the state is set, so it shows this device's
            // connection type.
            ViewModelLocator.GetInstance().ToolBarViewModel.InitDeviceState();
            LogHelper.LogInfo("OpenDeviceSucess");
        }

        public override void OpenDeviceFailed(CmCaptureErrorCodeEnum errorCode)
        {
            isSetting = false;
            ErrorCode = errorCode;
            LogHelper.LogError("OpenDeviceFailded errorCode:" + errorCode.ToString());
        }

        /// <summary>
        /// 释放主扫资源
        /// </summary>
        public override void ReleaseWorkingResource()
        {
            // A pending resolution-change task is waited for before the device is closed.
            if (taskCallOnCurrentResolutionChanged != null && !taskCallOnCurrentResolutionChanged.IsCompleted)
            {
                taskCallOnCurrentResolutionChanged.Wait();
            }

            // Nothing is closed unless SetVideoParamter recorded a named device.
            if (_lastDevice != null && _lastDevice.DeviceName != "")
            {
                // Light control id 0 is written with CurrentDevice's key, while the close below
                // uses _lastDevice.
                if (IsSupportLightCtrl)
                    CamSDKHelper.camSetLightCtrl(CurrentDevice.Key, 0, 0);
                _iVideoManagerService.CloseDevice(_lastDevice);

                DeviceOpManager.StopTaskTouchButtonCaller();
                IsDeviceOpened = false;
            }
            // These flags are reset whether or not a device was closed.
            isSetting = false;
            IsVideoShow = false;
            IsFocusAvailability = false;
            IsTouchButtonAvailable = false;
        }

        /// <summary>
        /// 接收帧事件
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public Boolean OnCameraFrameReceived(IntPtr src, int width, int height, int size)
        {
            // Frames are dropped, and false returned, while drawing is switched off.
            if (!DeviceOpManager.IsDrawing)
                return false;
            VideoFrame = _mainParameter._videoFrame;
            return DrawFrame(src, width, height, size, () =>
            {
                // A null preview resolution is recreated before the frame size is stored in it.
                if (CurrentPreviewResolution == null)
                {
                    CurrentPreviewResolution = new ResolutionModel();
                }
                CurrentPreviewResolution.Width = width;
                CurrentPreviewResolution.Height = height;
            }, () =>
            {
                // IsDrawing is checked again because it is a shared static switch that can change
                // between the two checks.
                if (DeviceOpManager.IsDrawing)
                {
                    EventAggregator<RefreshViewEventArg>.Instance.Publish(null,
                        new RefreshViewEventArg()
                        {
                            Key = CurrentDevice.Key,
                            DeviceType = CurrentDevice.DeviceType,
                            ImageFrame = VideoFrame,
                            ViewWidth = width,
                            ViewHeight = height
                        });
                }

            }, false);
        }

        /// <summary>
        /// 摄像头帧回调委托方法
        /// 副扫本地摄像头调用
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        public Boolean OnMainCameraFrameReceived(IntPtr src, int width, int height, int size)
        {
            // Frames are also dropped while the format is changing.
            if (!DeviceOpManager.IsDrawing || IsChangingFormat) return false;
            VideoFrame = _mainParameter._videoFrame;
            return DrawFrame(src, width, height, size, () =>
                {
                    if (CurrentPreviewResolution == null)
                    {
                        CurrentPreviewResolution = new ResolutionModel();
                    }
                    CurrentPreviewResolution.Width = width;
                    CurrentPreviewResolution.Height = height;
                    // PreWidth and PreHeight carry the new preview size, which
                    // MainViewModelService.VideoResolutionChanged lays the pages out at.
                    EventAggregator<VideoResolutionChangedEventArg>.Instance.Publish(null,new VideoResolutionChangedEventArg() { 
                        Height=height,
                        Width=width,
                        PreHeight = CurrentPreviewResolution.Height,
                        PreWidth = CurrentPreviewResolution.Width
                    });
                },
                    () =>
                    {
                        // IsVideoShow is set and announced once: later frames find it true and
                        // publish nothing until it is cleared. Nothing is announced for an unnamed
                        // device or during a resolution change.
                        if (CurrentDevice != null && CurrentDevice.DeviceName != "" && !IsVideoShow && !IsChangingResolution)
                        {
                            LogHelper.LogInfo("IsVideoShow=true" + DateTime.Now.ToString("hh:mm:ss fff"));
                            IsVideoShow = true;
                            EventAggregator<VideoShowChangedArg>.Instance.Publish(null, new VideoShowChangedArg() { IsShow = true });
                        }
                    }, IsNeedConvertToA5);
        }
    }
}
