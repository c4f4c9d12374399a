/*
 * Static helpers that drive a camera through the SDK wrapper and the video manager service, and
 * record the results on a MainDevice. After an open succeeds, MainDevice.OpenDeviceSucessed calls
 * the capability probes here in a fixed order. Most of them set the flag to false for non-NORMAL
 * device types and otherwise ask the service or the SDK. SetVideoParamter then picks the format
 * and resolution and stores the device in _lastDevice for a later release. Light control, focus,
 * pause, stop, frame capture and HTTP requests to IP devices are separate entry points. IsDrawing
 * and DeviceListModel are shared switches read by the frame callbacks and by
 * MainDevice.OpenCamera.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Algorithms;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services.Windows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;

namespace SoltaRix.ViewModels.VideoManager
{
    public static class DeviceOpManager
    {
        /// <summary>
        /// Reusable copy buffer for BufferCapture. It is kept between calls and reallocated only
        /// when the frame's DataSize changes, for example after a resolution switch.
        /// </summary>
        private static byte[] bitmaps;

        /// <summary>
        /// 关闭当前摄像头灯光
        /// </summary>
        /// <param name="device">当前摄像头</param>
        /// <param name="isNeedRecord">是否需要记录用户要使用灯光</param>
        public static void CloseLight(MainDevice device, bool isNeedRecord = false)
        {
            // Does nothing for devices without light control, so IsUseOpenLight is also left as it
            // was.
            if (!device.IsSupportLightCtrl) return;
            // Recording false means later OpenLight calls made without isNeedRecord, such as the
            // one in StopVideo, leave the light off.
            if (isNeedRecord) device.IsUseOpenLight = false;
            // Control id 2 is the on/off switch: 0 turns the light off and 1 turns it on, as used
            // in SetLightCtrl and OpenLight.
            CamSDKHelper.camSetLightCtrl(device.CurrentDevice.Key, 2, 0);
        }

        public static void RegisterDarwImageType()
        {
            // USB connections get preview format code 0, and every other connection state gets 1.
            if (App.DevieStateEnum==DevieStateEnum.USB)
            {
                CamSDKHelper.camSetPreviewImageFormat(0);
            }
            else
            {
                CamSDKHelper.camSetPreviewImageFormat(1);
            }
        }

        #region 摄像头捕获并存图图标

        /// <summary>
        /// Copies the latest frame of the device into FrameModel, runs the handwriting pass on it,
        /// then writes its rows of 3-byte pixels (BGR, as the preview draws them) to path as an
        /// image. Returns false only for an empty path.
        /// </summary>
        public static bool BufferCapture(MainDevice device, string path)
        {
            if (string.IsNullOrEmpty(path)) return false;
            // FrameModel goes through a local so it can be passed by ref to CopyDataByDevice. The
            // filled model is stored back so the next capture reuses it.
            CopyFrameModel model = FrameModel;
            DeviceListOps.Instance.CopyDataByDevice(ref model, device.CurrentDevice.Key);
            FrameModel = model;
            //书写图片需要
            AlgorithmHelper.Hand_writing(FrameModel.Data, FrameModel.Width, FrameModel.Height, 3);
            // For 3-byte pixels the buffer is reallocated only when the size changes, for example
            // from 640x480 (921,600 bytes) to 1920x1080 (6,220,800 bytes).
            if (bitmaps == null || !(bitmaps.Length == FrameModel.DataSize))
            {
                bitmaps = new byte[FrameModel.DataSize];
            }
            // Every row is read from this managed copy, so DataSize must cover Width*3*Height
            // bytes.
            System.Runtime.InteropServices.Marshal.Copy(FrameModel.Data, bitmaps, 0, bitmaps.Length);
            // The frame holds raw pixels with no header, so they are copied row by row into a
            // bitmap, whose rows are padded to 4 bytes.
            System.Drawing.Bitmap img = new System.Drawing.Bitmap(FrameModel.Width, FrameModel.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData rows = img.LockBits(new System.Drawing.Rectangle(0, 0, img.Width, img.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, img.PixelFormat);
            // Source rows are packed at Width*3 bytes, but bitmap rows start every Stride bytes.
            // For width 641 a row is 1923 bytes and Stride is 1924, so a single block copy would
            // shift each later row by one more byte.
            for (int y = 0; y < img.Height; y++)
                System.Runtime.InteropServices.Marshal.Copy(bitmaps, y * img.Width * 3, rows.Scan0 + y * rows.Stride, img.Width * 3);
            img.UnlockBits(rows);
            // Save(path) does not choose the format from the file extension. A bitmap built in
            // memory like this one is written with the PNG encoder.
            img.Save(path);
            img.Dispose();
            return true;
        }

        #endregion 摄像头捕获并存图图标

        public static bool isUpdateVideoManager = false;

        /// <summary>
        /// 当摄像头聚焦
        /// </summary>
        /// <param name="device"></param>
        public static bool Focus(MainDevice device, string formUid)
        {
            // A null device or a negative key means there is nothing to focus. In that case no
            // focus event is published and false is returned.
            if (device != null && device.CurrentDevice.Key >= 0)
            {
                // Focusing is published before the service call, so listeners for formUid see it
                // even while Focus is still running.
                EventAggregator<VideoFocusStateChangedEventArg>.Instance.Publish(
                    null,
                    new VideoFocusStateChangedEventArg() { State = FocusStateEnum.Focusing, FormUid = formUid });
                var result = ViewModelLocator.GetInstance().IVideoManagerService.Focus(device.CurrentDevice);
                // The finish event is timed, not tied to the device. The task sleeps 8,000 ms on a
                // pool thread and then publishes FocusFinished with the same formUid, whatever the
                // focus result was. Focus itself returns the service result without waiting.
                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                {
                    System.Threading.Thread.Sleep(8000);
                    EventAggregator<VideoFocusStateChangedEventArg>.Instance.Publish(
                        null,
                        new VideoFocusStateChangedEventArg() { State = FocusStateEnum.FocusFinished, FormUid = formUid });
                });
                task.Start();
                return result;
            }
            else
                return false;
        }

        /// <summary>
        /// 底片是否支持亮度调节
        /// </summary>
        /// <param name="dev"></param>
        public static void SetSupportBrightness(MainDevice dev)
        {
            // Non-NORMAL device types are never queried and report no brightness control.
            if (dev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                dev.IsSupportBrightness = false;
                return;
            }

            var issupport = ViewModelLocator.GetInstance().IVideoManagerService.IsSuportBrightness(dev.CurrentDevice);

            dev.IsSupportBrightness = issupport;
        }

        /// <summary>
        /// 底片是否支持背光补偿
        /// </summary>
        /// <param name="dev"></param>
        public static void SetSupportBackLight(MainDevice dev)
        {
            // Backlight compensation also requires a USB connection. This is the only probe here
            // that checks CurrentDevice for null.
            if (dev.CurrentDevice == null || dev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL || App.DevieStateEnum != DevieStateEnum.USB) // NORMAL
            {
                dev.IsSupportBackLight = false;
                return;
            }

            var issupport = ViewModelLocator.GetInstance().IVideoManagerService.IsSuportBacklightcomp(dev.CurrentDevice);

            dev.IsSupportBackLight = issupport;
        }

        /// <summary>
        /// 底片是否支持补光灯
        /// </summary>
        /// <param name="dev"></param>
        public static void SetSupportLamp(MainDevice dev)
        {
            // Same pattern as SetSupportBrightness: non-NORMAL types report no lamp without asking
            // the service.
            if (dev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                dev.IsSupportLamp = false;
                return;
            }

            var issupport = ViewModelLocator.GetInstance().IVideoManagerService.IsSuportLamp(dev.CurrentDevice);

            dev.IsSupportLamp = issupport;
        }

        /// <summary>
        /// 获取设备的IP地址
        /// </summary>
        /// <param name="devKey"></param>
        /// <returns></returns>
        public static string GetDeviceIp(int devKey)
        {
            // A zero pointer from the SDK yields an empty string. Otherwise the text is read as a
            // null-terminated ANSI string.
            var ipStr = CamSDKHelper.camGetDevIpAddress(devKey);
            if (ipStr != IntPtr.Zero)
            {
                return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(ipStr);
            }
            return string.Empty;
        }

        /// <summary>
        /// 底片是否支持缩放
        /// </summary>
        /// <param name="dev"></param>
        public static void SetSupportDeviceScale(MainDevice dev)
        {
            if (dev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                dev.IsDeviceScale = false;
                return;
            }

            // Scaling needs both service support and a USB connection. An AP or STA connection
            // reports false even when the device supports scaling.
            if (ViewModelLocator.GetInstance().IVideoManagerService.IsSupportDeviceScale(dev.CurrentDevice) && App.DevieStateEnum == DevieStateEnum.USB)
            {
                dev.IsDeviceScale = true;
            }
            else
            {
                dev.IsDeviceScale = false;
            }
        }

        /// <summary>
        /// 底片是否支持旋转
        /// </summary>
        /// <param name="dev"></param>
        public static void SetSupportDeviceRotate(MainDevice dev)
        {
            if (dev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                dev.IsDeviceRotate = false;
                return;
            }

            bool issupport = ViewModelLocator.GetInstance().IVideoManagerService.IsSupportDeviceRotate(dev.CurrentDevice);
            dev.IsDeviceRotate = issupport;
        }

        /// <summary>
        /// 获得当前设备是否支持云台
        /// </summary>
        /// <param name="curDev"></param>
        public static void SetSupportPTZ(MainDevice curDev)
        {
            if (curDev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                curDev.IsSupportPTZ = false;
                return;
            }

            if (ViewModelLocator.GetInstance().IVideoManagerService.GetIsSupportPTZ(curDev.CurrentDevice))
            {
                curDev.IsSupportPTZ = true;
            }
            else
            {
                curDev.IsSupportPTZ = false;
            }
        }

        /// <summary>
        /// 当前设备是否双摄像头
        /// </summary>
        /// <param name="curDev"></param>
        public static void SetIsDoubleCamera(MainDevice curDev)
        {
            // IsDoubleCameraEventArgs is published on both paths, including this early return, so
            // listeners hear the outcome of every probe.
            if (curDev.CurrentDevice.DeviceType != DeviceTypeEnum.NORMAL) // NORMAL
            {
                curDev.IsDoubleCamera = false;
                EventAggregator<IsDoubleCameraEventArgs>.Instance.Publish(null, new IsDoubleCameraEventArgs() { IsDoubleCamera = curDev.IsDoubleCamera });
                return;
            }

            int dim = ViewModelLocator.GetInstance().IVideoManagerService.GetDimension(curDev.CurrentDevice);

            // A dimension of 3 marks a double camera. Only then is video parameter category 1, id
            // 3 set to 100 with a final argument of 2.
            if (dim == 3)
            {
                curDev.IsDoubleCamera = true;
                CamSDKHelper.camSetVideoParameter(curDev.CurrentDevice.Key, 1, 3, 100, 2);
            }
            else
            {
                curDev.IsDoubleCamera = false;
            }
            EventAggregator<IsDoubleCameraEventArgs>.Instance.Publish(null, new IsDoubleCameraEventArgs() { IsDoubleCamera = curDev.IsDoubleCamera });
        }

        /// <summary>
        /// The filter frequency is read only on USB. On other connections IsSupportFrequency keeps
        /// its previous value.
        /// </summary>
        public static void GetFrequency(MainDevice mainDevice)
        {
            if (App.DevieStateEnum != DevieStateEnum.USB) return;

            DeviceModel dvModel = mainDevice.CurrentDevice;

            //获取滤频
            Int32 paraCat = 0;
            // Category 0 with id 13 is the same pair that MainDevice.SetFrequency writes.
            Int32 paraId = 13;
            Int32 cur = 0;
            Int32 nMin = 0;
            Int32 nMax = 0;
            Int32 nStep = 0;
            Int32 nDef = 0;

            var isSupport = CamSDKHelper.camGetVideoParameter(dvModel.Key, paraCat, paraId, ref nMin, ref nMax, ref cur, ref nDef, ref nStep);

            // A status of 0 means the read succeeded, but a range of 0..0 still counts as
            // unsupported. For example, status 0 with min 0 and max 60 is supported, and cur
            // becomes Frequency.
            if (isSupport == 0 && (nMin != 0 || nMax != 0))
            {
                mainDevice.IsSupportFrequency = true;
                mainDevice.Frequency = cur;
                mainDevice.DefaultFrequency = nDef;
            }
            else
            {
                // Frequency and DefaultFrequency keep their previous values when the parameter is
                // unsupported.
                mainDevice.IsSupportFrequency = false;
            }
        }

        /// <summary>
        /// 设置摄像头灯光
        /// </summary>
        /// <param name="mainDev"></param>
        public static void SetLightCtrl(MainDevice mainDev)
        {
            var dev = mainDev.CurrentDevice;

            // Non-NORMAL types get no light control and are marked off without any SDK call.
            if (dev.DeviceType != DeviceTypeEnum.NORMAL)
            {
                // NORMAL
                mainDev.IsSupportLightCtrl = false;
                mainDev.IsOpenLight = false;
                return;
            }
            // The SDK answers 0 when light control is supported.
            var isSupport = CamSDKHelper.camLightSupport(dev.Key);
            if (isSupport == 0)
            {
                // 支持
                mainDev.IsSupportLightCtrl = true;

                // 初始关闭灯光
                mainDev.IsOpenLight = false;
                // 设置下全色室内检测灯的光源等级
                CamSDKHelper.camSetLightCtrl(dev.Key, 1, App.SoftwareModel.DeviceNormalLight);
                // 设置为0就是关灯，为1是开灯
                CamSDKHelper.camSetLightCtrl(dev.Key, 2, 0);
            }
            else
            {
                mainDev.IsSupportLightCtrl = false;
            }
        }

        /// <summary>
        /// 判断是否是K版摄像头，K版不支持自动检测、聚焦等功能
        /// </summary>
        /// <param name="mainDev"></param>
        public static void IsKCamera(MainDevice mainDev)
        {
            var device = mainDev.CurrentDevice;

            // Non-NORMAL types never count as book devices.
            if (device.DeviceType != DeviceTypeEnum.NORMAL)
            {
                // NORMAL
                mainDev.IsHaveBookDevice = false;
                return;
            }

            if (ViewModelLocator.GetInstance().IVideoManagerService.GetIsBook(device))
            {
                mainDev.IsHaveBookDevice = true;
            }
            else
            {
                mainDev.IsHaveBookDevice = false;
            }
        }

        /// <summary>
        /// 是否自动定时，ai抓拍。获取AiCaptureAutoInDelay（自动定时抓拍）的值
        /// </summary>
        /// <param name="mainDev"></param>
        public static void GetIsAutoCaptrue(MainDevice mainDev)
        {
            var device = mainDev.CurrentDevice;

            if (device.DeviceType != DeviceTypeEnum.NORMAL)
            {
                // NORMAL
                mainDev.IsAutoAiCaptrue = false;
                return;
            }

            if (ViewModelLocator.GetInstance().IVideoManagerService.GetIsAutoAiCapture(device))
            {
                mainDev.IsAutoAiCaptrue = true;
            }
            else
            {
                mainDev.IsAutoAiCaptrue = false;
            }
        }

        /// <summary>
        ///设置主摄像头默认的分辨率
        /// </summary>
        public static void SetVideoParamter(MainDevice mainDev, int cWidth, int cHeight, int videoFormat)
        {
            DeviceModel dev = mainDev.CurrentDevice;
            // The format list is rebuilt on each call. An empty list skips format and resolution
            // selection, but the state updates at the end still run.
            mainDev.VideoFormatCollection = ViewModelLocator.GetInstance().IVideoManagerService.InitVideoFormatCollection(dev);

            if (mainDev.VideoFormatCollection.Count > 0)
            {
                int sectVideoForamt = 0;

                // An out-of-range index falls back to the first format. For example, with 2
                // formats a videoFormat of 5 selects index 0.
                if (videoFormat <= mainDev.VideoFormatCollection.Count - 1)
                {
                    sectVideoForamt = videoFormat;
                }
                else
                {
                    sectVideoForamt = 0;
                }

                VideoFormatModel format = mainDev.VideoFormatCollection[sectVideoForamt];
                mainDev.SetCurrentFormatValue(format);
                // Resolutions are listed for the chosen format, so they change when the format
                // does.
                mainDev.ResolutionCollection = ViewModelLocator.GetInstance().IVideoManagerService.InitResolutionCollection(format.Device, format);
                if (mainDev.ResolutionCollection.Count > 0)// 设置主摄像头分辨率
                {
                    //主扫的list备份了一份
                    mainDev.InitVideoResolutionCollection();

                    // An exact width and height match is required, and 0 in either value means no
                    // preference. For example, asking for 1920x1080 when only 1280x720 and 640x480
                    // are listed selects 1280x720, the first entry.
                    if (cWidth != 0 && cHeight != 0 &&
                        mainDev.ResolutionCollection.Any(o => (o.Width == cWidth && o.Height == cHeight)))
                    {
                        ResolutionModel currentResolution = mainDev.ResolutionCollection.FirstOrDefault(o => o.Width == cWidth && o.Height == cHeight);
                        mainDev.SetCurrentResolutionValue(currentResolution);

                        LogHelper.LogInfo("open by set specical resolution");
                    }
                    else
                    {
                        mainDev.SetCurrentResolutionValue(mainDev.ResolutionCollection[0]);
                        LogHelper.LogInfo("open by set first resolution");
                    }
                }
            }
            // These run even when no format was found. _lastDevice is the device that
            // MainDevice.ReleaseWorkingResource later closes.
            mainDev.isSetting = false;
            mainDev._lastDevice = dev;
            mainDev.IsFocusAvailability = dev.IsFocusAvailability;
            mainDev.IsTouchButtonAvailable = dev.IsTouchButtonAvailable;
        }

        /// <summary>
        /// 点解触控
        /// </summary>
        private static Task _taskTouchButtonCaller = null;
        /// <summary>
        /// 停止后台执行的任务
        /// </summary>
        private static bool _isStopTaskTouchButtonCaller = false;
        /// <summary>
        /// 停止触控后台任务
        /// </summary>
        public static void StopTaskTouchButtonCaller()
        {
            // The flag is raised before the wait and cleared after it, so it is true only while a
            // stop is in progress.
            _isStopTaskTouchButtonCaller = true;
            if (_taskTouchButtonCaller != null)
            {
                // Wait blocks the calling thread until the task ends.
                // MainDevice.ReleaseWorkingResource calls this while releasing the device.
                _taskTouchButtonCaller.Wait();
            }
            _isStopTaskTouchButtonCaller = false;
        }

        public static bool StopAutoCaptureTiming(DeviceModel device)
        {
            // A null device or a negative key returns false without calling the service.
            if (device != null && device.Key >= 0)
            {
                var retVal = ViewModelLocator.GetInstance().IVideoManagerService.StopAutoCaptureTiming(device);
                return retVal;
            }
            else
                return false;
        }

        public static bool StopVideo(MainDevice device)
        {
            // A null device counts as already stopped and returns true.
            if (device != null)
            {
                var retVal = ViewModelLocator.GetInstance().IVideoManagerService.StopVideo(device.CurrentDevice.Key);
                // Passing false means the light is switched on again only if the user had asked
                // for it through IsUseOpenLight. Otherwise OpenLight changes nothing.
                OpenLight(device, false);
                return retVal;
            }
            return true;
        }

        /// <summary>
        /// 打开摄像头灯光
        /// </summary>
        /// <param name="device">当前摄像头</param>
        /// <param name="isNeedRecord">是否需要记录用户要使用灯光</param>
        /// <returns>回执成功或失败</returns>
        public static bool OpenLight(MainDevice device, bool isNeedRecord = false)
        {
            if (!device.IsSupportLightCtrl) return false;
            // Without isNeedRecord, the light is switched on only when an earlier call recorded
            // the user's wish. With isNeedRecord, the wish is recorded first.
            if (device.IsUseOpenLight | isNeedRecord)
            {
                if (isNeedRecord) device.IsUseOpenLight = true;
                // The SDK returns 0 on success, which maps to 1 here and so to true. Any nonzero
                // SDK code gives false.
                var result = CamSDKHelper.camSetLightCtrl(device.CurrentDevice.Key, 2, 1) != 0 ? 0 : 1;
                return result != 0;
            }
            return false;
        }

        /// <summary>
        /// 暂停当前设备
        /// </summary>
        /// <param name="m"></param>
        /// <param name="bPause"></param>
        /// <returns></returns>
        public static bool PauseDevice(MainDevice m, bool bPause)
        {
            // A null device, a null CurrentDevice or a negative key each return false without
            // asking the service.
            if (m != null && m.CurrentDevice != null && m.CurrentDevice.Key >= 0)
            {
                var retVal = ViewModelLocator.GetInstance().IVideoManagerService.PauseDevice(m.CurrentDevice, bPause);
                return retVal;
            }
            else
                return false;
        }

        /// <summary>
        /// IP设备时，设置url请求内容
        /// </summary>
        /// <param name="url"></param>
        /// <param name="resByte"></param>
        /// <returns></returns>
        public static void SetCGIForDevice(DeviceModel dev,string url, string connection, ref byte[] resByte, int timeOut = 2000)
        {
            try
            {
                // Without an IP nothing is sent, and resByte is left untouched.
                if (string.IsNullOrEmpty(dev.IP)) return;
                string ipaddress = dev.IP;
                string username = dev.UserName;
                string password = dev.Password;
                // Basic authentication: user name and password are joined by a colon, encoded with
                // the system default code page, then Base64.
                string ini_login = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(username + ":" + password));

                System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://" + ipaddress + url);

                request.Method = "Get";
                // Timeout is in milliseconds, 2000 by default.
                request.Timeout = timeOut;
                // 7.F支持base64加密
                request.Headers.Add("Authorization", "Basic " + ini_login);
                if (request != null)
                {
                    // GetResponse
                    System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
                    System.IO.Stream stream = response.GetResponseStream();

                    if (resByte == null)
                    {
                        if (resByte != null) Array.Clear(resByte, 0, resByte.Length);
                        // A null buffer gets 720*480*2 = 691,200 bytes. A buffer passed in is
                        // reused as it is.
                        resByte = new byte[720 * 480 * 2];
                    }

                    int receivedCount = 0;
                    while (true)
                    {
                        // The requested count shrinks as bytes arrive and reaches 0 at 100, so at
                        // most the first 100 bytes of the body are stored. For example, reads of
                        // 60 and then 40 bytes fill it, and the next Read asks for 0 and returns
                        // 0.
                        int current = stream.Read(resByte, receivedCount, 100 - receivedCount);
                        if (current <= 0)
                        {
                            break;
                        }
                        receivedCount += current;
                    }
                    stream.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure, including timeouts and HTTP errors thrown by GetResponse, is logged
                // and not rethrown.
                LogHelper.LogError("SetCGIForDevice:" + e.Message);
            }
        }

        /// <summary>
        /// UsbDevicePanel是否需要更新视频
        /// </summary>
        public static bool IsDrawing = true;
        /// <summary>
        /// Chooses which window handle MainDevice.OpenCamera passes to the device: _mainHandle for
        /// Normal, _mainHandle2 otherwise.
        /// </summary>
        public static DeviceListModelEnum DeviceListModel = DeviceListModelEnum.Normal;

        #region 静态变量Start

        /// <summary>
        /// 用于后台复制MainImage
        /// </summary>
        private static CopyFrameModel FrameModel = new CopyFrameModel();

        #endregion 静态变量End
    }
}
