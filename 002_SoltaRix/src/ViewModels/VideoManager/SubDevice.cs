/*
 * The secondary camera's view model: it opens, switches and closes its device through the video
 * manager service and marks frames as shown. SwitchSubCamera closes the current device
 * synchronously, opens the new one at 640x480, then fills the resolution list. Closing can run on
 * a background task. While it runs, isClosingSubCamera keeps ReleaseWorkingResource and further
 * close calls away from the device. IsDeviceOpened is this class's own flag, set by the open and
 * close paths.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using LanleVel.MVVM.Framework;
using SoltaRix.Models.VideoManager;
using System.Threading.Tasks;
using SoltaRix.Services.Windows;
using SoltaRix.Helpers;
using System.Windows;
using LanleVel.Log;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers.Algorithms;
using SoltaRix.Models;
using System.Windows.Interop;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Enums.VP;
using CoreSDK = SoltaRix.Helpers.CamSDKHelper;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;

namespace SoltaRix.ViewModels.VideoManager
{
    public class SubDevice : BaseDevice
    {
        /// <summary>
        /// True only while the background close started by CloseSubCamera is running.
        /// </summary>
        public Boolean isClosingSubCamera = false;
        private Boolean isOpenSubDect = false;
        /// <summary>
        /// The preview format is fixed at 0 for the secondary camera.
        /// </summary>
        public SubDevice()
        {
            _mainDrawFrame = new VideoManagerServiceDrawFrameBGR24();
            PreviewImageFormat = 0;
        }
        public Boolean IsDeviceOpened { get; set; }

        public Boolean IsOpenSubDect
        {
            get { return isOpenSubDect; }
            set { isOpenSubDect = value; }
        }

        /// <summary>
        /// 释放副扫资源
        /// </summary>
        public override void ReleaseWorkingResource()
        {
            // A device still being closed in the background is left to that task, and IsVideoShow
            // is not reset in that case.
            if (CurrentDevice.DeviceName != "" && !isClosingSubCamera)
            {
                if (IsDeviceOpened)
                {
                    _iVideoManagerService.CloseDevice(CurrentDevice);
                }
                IsVideoShow = false;
            }
            // The open flag is cleared on every path.
            IsDeviceOpened = false;
        }

        private ObservableCollection<DeviceModel> deviceCollection = new ObservableCollection<DeviceModel>();
        public ObservableCollection<DeviceModel> DeviceCollection
        {
            get { return deviceCollection; }
            set { deviceCollection = value; RaisePropertyChanged("DeviceCollection"); }
        }

        public override void OpenDeviceSucessed(int cWidth, int cHeight, int videoFormat)
        {
            // The base handler runs first, and the fields below are then set here.
            base.OpenDeviceSucessed(cWidth, cHeight, videoFormat);
            ErrorCode = CmCaptureErrorCodeEnum.ERR_NONE;
            IsDeviceOpened = true;
            isSetting = false;
        }

        public override void OpenDeviceFailed(CmCaptureErrorCodeEnum errorCode)
        {
            base.OpenDeviceFailed(errorCode);
            ErrorCode = errorCode;
            IsDeviceOpened = false;
            isSetting = false;
        }
        /// <summary>
        /// 设置副扫的分辨率
        /// </summary>
        public void SetSubResolutionCollection(DeviceModel subDevice)
        {
            // Only the first video format is used.
            var formatCollection = _iVideoManagerService.InitVideoFormatCollection(subDevice);
            if (formatCollection != null && formatCollection.Count > 0)
            {
                var format = formatCollection[0];
                ResolutionCollection = _iVideoManagerService.InitResolutionCollection(subDevice, format);

                // The current resolution is requested for CurrentDevice, which SwitchSubCamera has
                // already set to subDevice.
                var defaultResolution = _iVideoManagerService.GetCurrentResolution(CurrentDevice, ResolutionCollection);
                if (defaultResolution != null && defaultResolution.Width != 0 && defaultResolution.Height != 0)
                {
                    CurrentResolution = defaultResolution;
                }
                else
                {
                    // A valid resolution that is already set is kept. Otherwise the first listed
                    // one is taken, or null if the list is empty.
                    if (CurrentResolution == null || CurrentResolution.Width == 0 || CurrentResolution.Height == 0)
                    {
                        CurrentResolution = ResolutionCollection.FirstOrDefault();
                    }
                }
            }
        }
        /// <summary>
        /// 切换副扫
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public Boolean SwitchSubCamera(DeviceModel device)
        {
            Boolean bFlag = false;
            // An open device is closed synchronously first. If that fails, the switch stops and
            // the old device stays current.
            if (IsDeviceOpened)
            {
                bFlag = CloseSubCamera(false);
                if (!bFlag)
                    return false;
            }
            // Clearing CurrentResolution makes OpenCamera use the 640x480 request instead of the
            // old device's size.
            CurrentResolution = null;
            ResolutionCollection.Clear();
            CurrentDevice = device;
            bFlag = OpenCamera(640, 480, 0);
            //初始化副扫摄像头的分辨率
            if (!bFlag)
                return false;
            // Resolutions are listed only after a successful open.
            SetSubResolutionCollection(device);
            return true;
        }

        public override Boolean OpenCamera(int cWidth = 640, int cHeight = 480, int videoFormat = 0)
        {
            if (IsDeviceOpened)
            {
                LogHelper.LogInfo("the subcamera is opened");
                return true;
            }
            //判断副扫列表是否有摄像头，如果列表无摄像头，则打开为null，直接返回
            if (string.IsNullOrEmpty(CurrentDevice.PID) ||
                        string.IsNullOrEmpty(CurrentDevice.VID) || string.IsNullOrEmpty(CurrentDevice.DeviceName))
            {
                // A device without a PID, VID or name is replaced by the first listed device. With
                // an empty list the open fails.
                if (DeviceCollection.Count > 0)
                    CurrentDevice = DeviceCollection[0];
                else
                {
                    IsDeviceOpened = false;
                    return false;
                }
            }
            // The requested size is used only when no valid CurrentResolution exists. For example,
            // with 1280x720 already set, a 640x480 request is ignored.
            var currentResolution = new ResolutionModel() { Width = cWidth, Height = cHeight, Description = cWidth + "*" + cHeight, Format = new VideoFormatModel() };
            if (CurrentResolution != null && CurrentResolution.Width != 0 && CurrentResolution.Height != 0)
            {
                currentResolution = CurrentResolution;
            }
            CmCaptureErrorCodeEnum errorCode = CmCaptureErrorCodeEnum.ERR_NONE;
            if (_iVideoManagerService.OpenDevice(CurrentDevice, videoFormat, currentResolution, ref errorCode, _mainHandle))
            {
                // isSetting is raised here and cleared inside OpenDeviceSucessed. 0 is passed for
                // width and height.
                isSetting = true;
                OpenDeviceSucessed(0, 0, videoFormat);
                return true;
            }
            else
            {
                OpenDeviceFailed(errorCode);
                return false;
            }

        }
        /// <summary>
        /// 关闭副扫摄像头
        /// </summary>
        /// <returns></returns>
        public Boolean CloseSubCamera(Boolean isAnync = true)
        {
            // A resolution change in progress blocks closing and returns false.
            if (this == null || IsChangingResolution)
                return false;
            // An unnamed device, or a background close already running, means no close happens and
            // false is returned.
            if (CurrentDevice.DeviceName != "" && !isClosingSubCamera)
            {
                if (isAnync)
                {
                    // The async path returns true without waiting for the close. The flag is set
                    // inside the task, and the continuation clears it and IsVideoShow even if
                    // CloseDevice fails.
                    Task.Factory.StartNew(() =>
                    {
                        isClosingSubCamera = true;
                        if (IsDeviceOpened)
                        {
                            if (_iVideoManagerService.CloseDevice(CurrentDevice))
                            {
                                IsDeviceOpened = false;
                            }
                        }

                    }).ContinueWith(r =>
                    {
                        isClosingSubCamera = false;
                        IsVideoShow = false;
                    });
                }

                else
                {
                    Boolean bFlag = false;
                    if (IsDeviceOpened)
                    {
                        // The synchronous path returns the close result. A device that was not
                        // open gives false, and a failed close leaves IsDeviceOpened true.
                        bFlag = _iVideoManagerService.CloseDevice(CurrentDevice); ;
                        IsDeviceOpened = !bFlag;
                    }
                    IsVideoShow = false;
                    return bFlag;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 摄像头帧回调委托方法
        /// 副扫摄像头调用
        /// </summary>
        /// <param name="src"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        public Boolean OnSubCameraFrameReceived(IntPtr src, int width, int height, int size)
        {
            // Frames are dropped while drawing is off.
            if (!DeviceOpManager.IsDrawing)
                return false;
            VideoFrame = _mainParameter._videoFrame;
            // Nothing is recorded from the frame size, and each drawn frame sets IsVideoShow to
            // true.
            return DrawFrame(src, width, height, size, () =>
            {
            },
                    () =>
                    {
                        IsVideoShow = true;
                    }, false);
        }
    }
}
