/*
 * Wraps a native camera capture library, reached through CamSDKHelper, behind
 * IVideoManagerService. It loads and unloads the library, discovers and lists cameras and audio
 * inputs, opens devices with a chosen format and resolution, and drives capture, cropping,
 * recording and capability queries. The expected order is InitService or UpdateService first. Then
 * InitDeviceCollection, InitVideoFormatCollection and InitResolutionCollection build models whose
 * Key values are the library's own indices, and OpenDevice takes those models. A static init flag
 * and a static microphone-polling flag are shared by every instance; recording start methods
 * launch a background volume loop that StopVideo or StopVideoDesk ends by clearing that flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using SoltaRix.Helpers;
using LanleVel.Controls.Transforms;
using System.Text;
using SoltaRix.Models.VideoManager;
using SoltaRix.Enums;
using System.Threading;
using LanleVel.Log;


namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// Holds little state of its own; nearly every call forwards a device index (DeviceModel.Key)
    /// to the native library and turns its integer result into a bool, a model or a collection.
    /// </summary>
    public class VideoManagerService : IVideoManagerService
    {
        /// <summary>
        /// Static, so the init state is shared by all instances. OperateInitResult sets it,
        /// UnInitService clears it, and Capture and CaptureM check it before touching the device.
        /// </summary>
        static bool _isInit;
        /// <summary>
        /// Filled by DiscoverType while a discovery is running; DiscoverDevices clears it before
        /// each run and reads it afterwards.
        /// </summary>
        List<int> _cacheDeviceList = new List<int>();
        /// <summary>
        /// The discovery callback handed to the native library, kept in a field so the instance
        /// holds a reference to it for as long as native code may call back.
        /// </summary>
        BackDeviceDiscovered _backDeviceDiscovered;
        /// <summary>
        /// Starts true so no discovery is in progress; DiscoverDevices sets it false and
        /// DiscoverType sets it true again when the end marker arrives.
        /// </summary>
        bool _isDiscoverOver = true;

        public VideoManagerService()
        {
            // Combining onto the null field leaves the delegate holding only DiscoverType.
            _backDeviceDiscovered += DiscoverType;
        }

        /// <summary>
        /// 初始化SDK，加载库
        /// </summary>
        /// <returns></returns>
        public int InitService()
        {
            // The native error code is translated by OperateInitResult; IsUnit is reset so a later
            // UnInitService will unload the library again.
            int errorMessage = CamSDKHelper.camInitCameraLib();
            CamSDKHelper.IsUnit = false;
            return OperateInitResult(errorMessage);
        }

        /// <summary>
        /// 更新SDK
        /// </summary>
        /// <returns></returns>
        public int UpdateService()
        {
            // The library is stopped before the update call, and the update result goes through
            // the same translation as a first init.
            CamSDKHelper.camStopCameraLib();
            int errorMessage = CamSDKHelper.camUpdateCameraLib();
            LogHelper.LogInfo("camUpdateCameraLib invoke");
            return OperateInitResult(errorMessage);
        }

        /// <summary>
        /// Maps a native init code to a CaptureInitResultEnum value and records whether the library
        /// counts as initialized. ERR_NONE gives SUCCESS, ERROR_DESTROY gives TIMEOUT, anything
        /// else gives FAILURE. Both SUCCESS and TIMEOUT set _isInit to true, so a timeout still
        /// lets Capture run; only FAILURE clears it.
        /// </summary>
        private int OperateInitResult(int err)
        {
            int result = (int)CaptureInitResultEnum.FAILURE;
            if (err == (int)CmCaptureErrorCodeEnum.ERR_NONE)
            {
                result = (int)CaptureInitResultEnum.SUCCESS;
            }
            else if (err == (int)CmCaptureErrorCodeEnum.ERROR_DESTROY)
            {
                result = (int)CaptureInitResultEnum.TIMEOUT;
            }
            else
            {
                result = (int)CaptureInitResultEnum.FAILURE;
            }

            if (result != (int)CaptureInitResultEnum.FAILURE)
            {
                _isInit = true;
            }
            else
            {
                _isInit = false;
            }
            return result;
        }

        /// <summary>
        /// 反初始化SDK
        /// </summary>
        /// <returns></returns>
        public bool UnInitService()
        {
            // The native uninit runs at most once per init: it needs IsUnit false and _isInit
            // true, and it sets IsUnit afterwards. _isInit is cleared and true is returned whether
            // or not the native call was made.
            if (!CamSDKHelper.IsUnit && _isInit)
            {
                CamSDKHelper.camUnInitCameraLib();
                CamSDKHelper.IsUnit = true;
                LogHelper.LogInfo("camUnInitCameraLib invoke");
            }
            _isInit = false;
            return true;
        }

        /// <summary>
        /// 注册设备改变通知
        /// </summary>
        /// <param name="deviceChangedHandle"></param>
        /// <returns></returns>
        public bool RegisterDeviceChanged(DeviceChangedHandle deviceChangedHandle)
        {
            // The handler is passed straight to the library, and true is returned without checking
            // any native result.
            CamSDKHelper.camRegOutCallBackDeviceChange(deviceChangedHandle);
            return true;
        }

        /// <summary>
        /// 设备发现
        /// </summary>
        /// <returns></returns>
        public bool DiscoverDevices(int type)
        {
            // Discovery runs synchronously: the cache is emptied and the flag lowered, then the
            // library reports each found device through DiscoverType. The loop below keeps
            // spinning until DiscoverType sees the end marker.
            _cacheDeviceList.Clear();
            _isDiscoverOver = false;
            CamSDKHelper.camDiscoverByType(type, _backDeviceDiscovered);
            while (!_isDiscoverOver) { }
            List<int> listTemp = new List<int>();
            // Keeps only devices whose type value is at least the requested type. For example,
            // with type 2, devices reporting 1 are dropped and devices reporting 2 or 3 are kept.
            // The method only reports whether any device passed.
            foreach (int deviceIndex in _cacheDeviceList)
            {
                int deviceType = 0;
                CamSDKHelper.camGetDevType(deviceIndex, ref deviceType);
                if (deviceType >= type)
                {
                    listTemp.Add(deviceIndex);
                }
            }
            return listTemp.Count > 0;
        }

        /// <summary>
        /// 发现设备的回调
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="deviceName"></param>
        void DiscoverType(int deviceIndex, IntPtr deviceName)
        {
            // An index of -1 marks the end of discovery; any other index is appended to the cache.
            string name = Marshal.PtrToStringAnsi(deviceName);
            if (deviceIndex == -1)
            {
                _isDiscoverOver = true;
                return;
            }
            _cacheDeviceList.Add(deviceIndex);
        }

        /// <summary>
        /// 初始化设备列表
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<DeviceModel> InitDeviceCollection()
        {
            // The collection has one entry per library device index from 0 to count - 1, and each
            // DeviceModel keeps its index as Key for later native calls.
            ObservableCollection<DeviceModel> deviceCollection = new ObservableCollection<DeviceModel>();

            int count = 0;
            CamSDKHelper.camGetDevCount(ref count);
            for (int i = 0; i < count; i++)
            {
                string deviceName = Marshal.PtrToStringAnsi(CamSDKHelper.camGetDevName(i));
                int camMode = 0;
                CamSDKHelper.camGetCamMode(i, ref camMode);
                int devType = 0;
                CamSDKHelper.camGetDevType(i, ref devType);
                int wlanMode = 0;
                CamSDKHelper.camGetWlanMode(i, ref wlanMode);

                // Each text field uses a StringBuilder preloaded with 256 characters, giving the
                // native call room to write into; ToString then takes what the call left.
                string camModel = new string('\0', 256);
                StringBuilder camModelStr = new StringBuilder(camModel);
                CamSDKHelper.camGetDevVid(i, camModelStr);
                camModel = camModelStr.ToString();

                string pid = new string('\0', 256);
                StringBuilder pidStr = new StringBuilder(pid);
                CamSDKHelper.camGetDevPid(i, pidStr);
                pid = pidStr.ToString();

                string version = new string('\0', 256);
                StringBuilder versionStr = new StringBuilder(version);
                CamSDKHelper.camGetFwVersion(i, versionStr);
                version = versionStr.ToString();

                string sn = new string('\0', 256);
                StringBuilder snStr = new StringBuilder(sn);
                CamSDKHelper.camGetDevSNEx(i, snStr);
                sn = snStr.ToString();

                string lensModel = new string('\0', 256);
                StringBuilder lensModelStr = new StringBuilder(lensModel);
                CamSDKHelper.camGetLensModel(i, lensModelStr);
                lensModel = lensModelStr.ToString();

                string cameraModel = new string('\0', 256);
                StringBuilder cameraModelStr = new StringBuilder(cameraModel);
                CamSDKHelper.camGetCameraModel(i, cameraModelStr);
                cameraModel = cameraModelStr.ToString();

                string userName = "admin";

                string password = "9999";

                // IP and MAC come back as native string pointers; a zero pointer leaves the field
                // empty. An empty IP is what makes OpenDevice skip network authentication.
                IntPtr ip = CamSDKHelper.camGetDevIpAddress(i);
                string ipStr = string.Empty;
                if (ip != IntPtr.Zero)
                {
                    ipStr = Marshal.PtrToStringAnsi(ip);
                }

                IntPtr mac = CamSDKHelper.camGetDevMacAddress(i);
                string macStr = string.Empty;
                if (mac != IntPtr.Zero)
                {
                    macStr = Marshal.PtrToStringAnsi(mac);
                }

                // The integers from the native queries are cast directly to the model's enum
                // types, so their numeric values must line up with those enums.
                DeviceModel camera = new DeviceModel(i, deviceName, (DeviceTypeEnum)camMode, (CameraModeEnum)devType,
                    camModel, pid, sn, cameraModel, lensModel, version, userName, password, ipStr, macStr,
                    (WlanTypeEnum)wlanMode);


                deviceCollection.Add(camera);
            }
            //相机名字处理同名
            DissimilateSameNmae4Collection(deviceCollection.Count, (index) => { return deviceCollection[index].DeviceName; }
                                                        , (index, name2) => { deviceCollection[index].DeviceName = name2; });
            // Runs after all devices are added so that duplicate names can be numbered across the
            // whole list.
            return deviceCollection;
        }

        /// <summary>
        /// 网络摄像机账户认证
        /// </summary>
        /// <param name="deviceIndex"></param>
        /// <param name="deviceAccount"></param>
        /// <param name="devicePassword"></param>
        /// <returns></returns>
        public bool CheckNetDevAuthentication(int deviceIndex, string deviceAccount, string devicePassword)
        {
            // A native result of 0 is the only success value.
            return CamSDKHelper.camSetAuthentication(deviceIndex, deviceAccount, devicePassword) == 0;
        }

        /// <summary>
        /// 开启指定的设备
        /// </summary>
        /// <param name="curDevice"></param>
        /// <param name="curVideoFormat"></param>
        /// <param name="curResolution"></param>
        /// <param name="err"></param>
        /// <param name="funHandle"></param>
        /// <returns></returns>
        public bool OpenDevice(DeviceModel curDevice, int curVideoFormat, ResolutionModel curResolution,
                                                ref CmCaptureErrorCodeEnum err, FrameReceivedHandle funHandle)
        {
            // With a null device, index 0 and a size of 0 by 0 are passed to the native open; with
            // a null resolution only the size falls back to 0 by 0.
            int deviceIndex = 0;
            if (curDevice != null)
            {
                deviceIndex = curDevice.Key;
            }
            int videoFormat = curVideoFormat;
            int width = 0;
            int height = 0;
            if (curResolution != null)
            {
                width = curResolution.Width;
                height = curResolution.Height;
            }
            // A null device skips this check; a device with an IP must pass authentication before
            // it is opened.
            if (curDevice != null && !string.IsNullOrWhiteSpace(curDevice.IP))
            {
                //网络摄像头认证
                bool auth = CheckNetDevAuthentication(curDevice.Key, curDevice.UserName, curDevice.Password);
                if (!auth)
                {
                    LogHelper.LogError("Net Device authentication Error");
                    return false;
                }
            }

            // The preview callback is registered straight after the open, whatever the open
            // returned; a registration error is only logged and does not change the result.
            int result = CamSDKHelper.camOpenDev(deviceIndex, videoFormat, width, height);

            int errorMessage = CamSDKHelper.camRegCallBackPreviewImage(deviceIndex, funHandle);
            if (errorMessage != 0)
            {
                LogHelper.LogError("camRegCallBackPreviewImage errorCode:" + errorMessage.ToString());
            }

            if (result == (int)CmCaptureErrorCodeEnum.ERR_NONE)
            {
                // After a successful open, the device model's UI capability flags are refreshed:
                // autofocus is marked available when the autofocus query returns ERR_NONE, but it
                // is never cleared here.
                CmCaptureErrorCodeEnum errorCode = (CmCaptureErrorCodeEnum)CamSDKHelper.camIsAutoFocus(deviceIndex);
                if (errorCode == CmCaptureErrorCodeEnum.ERR_NONE && curDevice != null)
                {
                    curDevice.IsFocusAvailability = true;
                }

                // A snap state of 0 or 1 means the touch button can be used; any other value, such
                // as an error code, marks it unavailable.
                int state = CamSDKHelper.camGetSnapState(deviceIndex);
                if (curDevice != null && (state == 0 || state == 1))
                {
                    curDevice.IsTouchButtonAvailable = true;
                }
                else if (curDevice != null)
                {
                    curDevice.IsTouchButtonAvailable = false;
                }
                return true;
            }
            else
            {
                // err is written only on failure, so on success it keeps whatever value the caller
                // passed in.
                err = (CmCaptureErrorCodeEnum)result;
                return false;
            }
        }

        /// <summary>
        /// 关闭指定的设备
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool CloseDevice(DeviceModel curDevice)
        {
            // A null device leaves result at 0, which compares equal to ERR_NONE, so closing
            // nothing reports success.
            int result = 0;
            if (curDevice != null)
            {
                result = CamSDKHelper.camCloseDev(curDevice.Key);
            }

            if (result == (int)CmCaptureErrorCodeEnum.ERR_NONE)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 暂停指定的设备
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool PauseDevice(DeviceModel curDevice, bool bPause)
        {
            if (curDevice != null)
            {
                // As its callers use it, true restores the preview and false pauses it (see
                // BaseDevice.OnCurrentResolutionChanged and DeviceListOps.PauseAllDevs(isResume)).
                int index = (int)PauseTypeEnum.PAUSE;
                if (bPause)
                {
                    index = (int)PauseTypeEnum.RESTORE;
                }
                CamSDKHelper.camPause(curDevice.Key, index);
            }
            return true;
        }

        /// <summary>
        /// 暂停指定的设备
        /// </summary>
        /// <param name="subDevice"></param>
        /// <returns></returns>
        public bool PauseSubDevice(DeviceModel subDevice, bool bPause)
        {
            // Here true maps to PAUSE and false to RESTORE, the reverse of PauseDevice's mapping.
            if (subDevice != null)
            {
                CamSDKHelper.camPause(subDevice.Key, bPause ? (int)PauseTypeEnum.PAUSE : (int)PauseTypeEnum.RESTORE);
            }
            return true;
        }

        /// <summary>
        /// 查询指定设备的所有支持的视频格式
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public ObservableCollection<VideoFormatModel> InitVideoFormatCollection(DeviceModel device)
        {
            // Returns an empty collection for a null device. Each format's Key is its position in
            // the library's list, which SetCurrentVideoFormat sends back together with the owning
            // device's Key.
            ObservableCollection<VideoFormatModel> collection = new ObservableCollection<VideoFormatModel>();
            int deviceKey = 0;
            if (device != null)
            {
                deviceKey = device.Key;
            }
            else
            {
                return collection;
            }
            int mediaCount = 0;
            CamSDKHelper.camGetMediaTypeCount(deviceKey, ref mediaCount);
            for (int i = 0; i < mediaCount; i++)
            {
                string name = Marshal.PtrToStringAnsi(CamSDKHelper.camGetMediaTypeName(deviceKey, i));
                collection.Add(new VideoFormatModel(i, name, device));
            }
            return collection;
        }

        /// <summary>
        /// 设置所给视频模式为当前设备的视频模式
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public bool SetCurrentVideoFormat(VideoFormatModel format)
        {
            if (format != null)
            {
                // The native result is not checked; true is returned even when format is null.
                CamSDKHelper.camSetMediaType(format.Device.Key, format.Key);
            }
            return true;
        }

        /// <summary>
        /// 初始化分辨率列表
        /// </summary>
        /// <param name="device"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public ObservableCollection<ResolutionModel> InitResolutionCollection(DeviceModel device, VideoFormatModel format)
        {
            // Needs both a device and a format; if either is null, an empty collection is
            // returned.
            ObservableCollection<ResolutionModel> collection = new ObservableCollection<ResolutionModel>();
            int deviceKey = 0;
            if (device != null)
            {
                deviceKey = device.Key;
            }
            else
            {
                return collection;
            }
            int formatKey = 0;
            if (format != null)
            {
                formatKey = format.Key;
            }
            else
            {
                return collection;
            }

            int count = 0;
            CamSDKHelper.camGetResolutionCount(deviceKey, formatKey, ref count);
            // Each ResolutionModel stores its list position, its size and its format, so
            // SetCurrentResolution can reach the device through Format.Device.Key.
            for (int i = 0; i < count; i++)
            {
                int width = 0;
                int height = 0;
                CamSDKHelper.camGetResolution(deviceKey, formatKey, i, ref width, ref height);
                collection.Add(new ResolutionModel(i, width, height, format));
            }
            return collection;
        }

        /// <summary>
        /// 设置所给的分辨率为当前设备的分辨率
        /// </summary>
        /// <param name="resolution"></param>
        /// <returns></returns>
        public bool SetCurrentResolution(ResolutionModel resolution)
        {
            if (resolution != null)
            {
                // The resolution is selected by width and height rather than by its index; only
                // ERR_NONE counts as success, and a null resolution reports true.
                int result = CamSDKHelper.camSetResolution(resolution.Format.Device.Key, resolution.Width,resolution.Height);
                if (result == (int)CmCaptureErrorCodeEnum.ERR_NONE)
                    return true;
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取当前设备的分辨率
        /// </summary>
        /// <param name="curDevice"></param>
        /// <param name="collection"></param>
        /// <returns></returns>
        public ResolutionModel GetCurrentResolution(DeviceModel curDevice, ObservableCollection<ResolutionModel> collection)
        {
            int index = 0;
            int width = 0;
            int height = 0;
            // Matching against the collection is by size only: the first model with the same width
            // and height is returned. If none matches, a new empty ResolutionModel is returned
            // instead of null.
            CamSDKHelper.camGetCurResolution(curDevice.Key, ref index, ref width, ref height);

            ResolutionModel model = new ResolutionModel();
            foreach (ResolutionModel m in collection)
            {
                if (m.Width == width && m.Height == height)
                {
                    model = m;
                    break;
                }
            }

            return model;
        }

        /// <summary>
        /// 获取当前DPI集合
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public int GetCurrentDPI(DeviceModel curDevice)
        {
            // 96 is returned when the device is null or the library leaves the value unchanged;
            // only the horizontal DPI is returned.
            int informX = 96;
            int informY = 96;

            if (curDevice != null)
            {
                CamSDKHelper.camGetImageDPI(curDevice.Key, ref informX, ref informY);
            }

            return informX;
        }

        public int GetDimension(DeviceModel curDevice)
        {
            // The device reports its size as text. Exactly "A3" maps to CropSize.A3 and "A3/A4" to
            // CropSize.A3A4; any other text, including an empty reply, falls back to A4.
            string dimension = new string('\0', 256);
            StringBuilder dimensionStr = new StringBuilder(dimension);
            CamSDKHelper.camGetDevDimension(curDevice.Key, dimensionStr);
            dimension = dimensionStr.ToString();
            int dimensionType = (int)CropSize.A4;
            if (dimension == "A3")
            {
                dimensionType = (int)CropSize.A3;
            }
            else if (dimension == "A3/A4")
            {
                dimensionType = (int)CropSize.A3A4;
            }
            return dimensionType;
        }

        /// <summary>
        /// These two delegates let one renaming routine work over any indexed collection, such as
        /// the camera list or the microphone list.
        /// </summary>
        public delegate string GetName4Collection(int indedx);
        public delegate void SetName2Collection(int indedx, string name);
        /// <summary>
        /// 处理数据重复的相机名字
        /// </summary>
        public void DissimilateSameNmae4Collection(int count, GetName4Collection funGetName, SetName2Collection funSetName)
        {
            // Gives duplicated names a numeric suffix. For names A, B, A, A, the pass at i = 0
            // finds indices 0, 2 and 3 and renames them "A #1", "A #2" and "A #3". Later passes
            // compare the already renamed values, so those entries no longer match each other, and
            // B stays unchanged because it occurs once. Comparison is exact and case-sensitive.
            for (int i = 0; i < count; i++)
            {
                string name = funGetName(i);
                List<int> indexList = new List<int>();
                indexList.Add(i);
                for (int j = i + 1; j < count; j++)
                {
                    string alreadyName = funGetName(j);
                    if (name == alreadyName)
                    {
                        indexList.Add(j);
                    }
                }

                if (indexList.Count > 1)
                {
                    for (int d = 0; d < indexList.Count; d++)
                    {
                        int Id = indexList[d];
                        // The suffix is the entry's position among its duplicates, counted from 1,
                        // appended to the name read at that moment.
                        funSetName(Id, funGetName(Id) + " #" + (d + 1));
                    }
                }
            }
        }

        /// <summary>
        /// 获取相机音频
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<AudioDeviceModel> InitAudioDeviceCollection()
        {
            // Each microphone's Key is its index in the library list, which the recording methods
            // pass back as the audio device.
            ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();

            int count = 0;
            CamSDKHelper.camGetAudioDevCount(ref count);
            for (int i = 0; i < count; i++)
            {
                // The name is read into a 256-character buffer; the returned pointer is not used
                // for the name.
                StringBuilder name = new StringBuilder(new string('\0', 256));
                IntPtr result = CamSDKHelper.camGetAudioDevName(i, name);

                audioDeviceCollection.Add(new AudioDeviceModel(i, name.ToString()));
            }
            //麦克风名字处理同名
            DissimilateSameNmae4Collection(audioDeviceCollection.Count, (index) => { return audioDeviceCollection[index].DisplayName; }
                                                                ,(index,name2) => { audioDeviceCollection[index].DisplayName = name2; });

            return audioDeviceCollection;
        }

        /// <summary>
        /// 普通拍摄
        /// </summary>
        /// <param name="path">路径</param>
        /// <returns></returns>
        public bool Capture(DeviceModel curDevice, string path)
        {
            // Returns false only when the library isn't initialized, the device is null or the
            // path is empty. Once the capture call is made, true is returned even if it fails; the
            // failure code is only logged.
            if (_isInit && curDevice != null && !string.IsNullOrEmpty(path))
            {
                StringBuilder cmImagePath = new StringBuilder(path);
                int errorMessage = CamSDKHelper.camCaptureMJPGFile(curDevice.Key, path);
                if (errorMessage != 0)
                {
                    LogHelper.LogInfo("SubCamera capture failed,return message:" + errorMessage);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 普通拍摄2
        /// </summary>
        /// <param name="srcPath">路径</param>
        /// <returns></returns>
        public bool CaptureM(DeviceModel curDevice, string srcPath)
        {
            if (_isInit && curDevice != null)
            {
                // If a file already exists at srcPath, it is treated as an image already produced
                // elsewhere, so no native capture runs, and true is still returned.
                if (File.Exists(srcPath))
                {
                    LogHelper.LogInfo("AI capture");
                }
                else
                {
                    LogHelper.LogInfo("begin capture..");
                    // A nonzero code is logged but does not change the return value.
                    int errorCode = CamSDKHelper.camCaptureMJPGFile(curDevice.Key, srcPath);
                    if (errorCode == 0)
                    {
                        LogHelper.LogInfo("capture sucess..");
                    }
                    else
                    {
                        LogHelper.LogInfo("capture failed,return message:" + errorCode);
                    }
                    LogHelper.LogInfo("end capture..");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 开始自动拍摄
        /// </summary>
        /// <param name="curDevice"></param>
        public bool StartAutoCaptureTiming(DeviceModel curDevice, int type, int totalValue, AutoCaptureHandler handler, bool detection)
        {
            // The handler is passed to the library, which calls it while auto capture runs; type
            // and totalValue go through unchanged, and only ERR_NONE counts as success.
            CmCaptureErrorCodeEnum error = (CmCaptureErrorCodeEnum)CamSDKHelper.camStartAutoCapture(curDevice.Key, (int)type, totalValue, handler, detection);
            if (error == CmCaptureErrorCodeEnum.ERR_NONE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 停止自动拍摄
        /// </summary>
        /// <returns></returns>
        public bool StopAutoCaptureTiming(DeviceModel curDevice)
        {
            // Only ERR_NONE counts as success; the device must not be null, since its Key is read
            // without a check.
            CmCaptureErrorCodeEnum error = (CmCaptureErrorCodeEnum)CamSDKHelper.camStopAutoCapture(curDevice.Key);
            if (error == CmCaptureErrorCodeEnum.ERR_NONE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 暂停自动拍摄
        /// </summary>
        /// <returns></returns>
        public bool PauseAutoCapture(DeviceModel curDevice, bool style)
        {
            // As in PauseDevice, true restores and false pauses.
            int pauseTypeIndex = style ? (int)PauseTypeEnum.RESTORE : (int)PauseTypeEnum.PAUSE;
            // Only ERR_NONE counts as success.
            CmCaptureErrorCodeEnum error = (CmCaptureErrorCodeEnum)CamSDKHelper.camPauseAutoCapture(curDevice.Key, pauseTypeIndex);
            if (error == CmCaptureErrorCodeEnum.ERR_NONE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 裁剪类型
        /// </summary>
        /// <param name="deviceKey"></param>
        /// <param name="value"></param>
        /// <param name="isSpecirType"></param>
        /// <returns></returns>
        public bool SetCroppingStyle(int deviceKey, CroppingEnum value, bool isSpecirType)
        {
            // Starts from CROP_OFF, so any CroppingEnum value not listed below turns cropping off.
            int cmImageCrop = (int)CmImageCropEnum.CROP_OFF;
            switch (value)
            {
                case CroppingEnum.Automatic:
                    // Automatic has two native modes: without the specific-type flag it uses
                    // AUTO_PART, and with it it uses SPECI_FIC.
                    if (!isSpecirType)
                    {
                        cmImageCrop = (int)CmImageCropEnum.AUTO_PART;
                    }
                    else
                    {
                        cmImageCrop = (int)CmImageCropEnum.SPECI_FIC;
                    }
                    break;
                case CroppingEnum.Multi:
                    cmImageCrop = (int)CmImageCropEnum.MANUAL_MULITI;
                    break;
                case CroppingEnum.BookCover:
                    cmImageCrop = (int)CmImageCropEnum.BOOK_COVE;
                    break;
                case CroppingEnum.AutomaticDesktop:
                    cmImageCrop = (int)CmImageCropEnum.AUTO_DEDICATED_PART;
                    break;
                case CroppingEnum.AutomaticMultiDesktop:
                    cmImageCrop = (int)CmImageCropEnum.AUTO_DEDICATED_MULITI;
                    break;
                case CroppingEnum.AutomaticDesktop64:
                    cmImageCrop = (int)CmImageCropEnum.AUTO_DEDICATED_PART_64;
                    break;
                case CroppingEnum.Portrait://证件
                    cmImageCrop = (int)CmImageCropEnum.AIDOCUMENTS;
                    break;
                default:
                    break;
            }

            // The chosen mode is applied to the device index given directly, not through a
            // DeviceModel.
            CmCaptureErrorCodeEnum error = (CmCaptureErrorCodeEnum)CamSDKHelper.camSetImageAutoCrop(deviceKey, cmImageCrop);
            if (error == CmCaptureErrorCodeEnum.ERR_NONE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取预览图上的位置
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public List<MRectR> GetCroppingPosFromPreview(DeviceModel curDevice)
        {
            // Reads the crop rectangles the library has found on the current preview. An empty
            // MRectRArray is copied into unmanaged memory of the same size, the native call fills
            // that memory, and it is read back into a managed struct.
            List<MRectR> list = new List<MRectR>();
            MRectRArray cmBaseRects = new MRectRArray();
            IntPtr cmBaseRectsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(cmBaseRects));
            Marshal.StructureToPtr(cmBaseRects, cmBaseRectsPtr, true);
            CamSDKHelper.camGetRectPos(curDevice.Key, cmBaseRectsPtr);
            object obj = Marshal.PtrToStructure(cmBaseRectsPtr, typeof(MRectRArray));
            MRectRArray cmBaseRects2 = (MRectRArray)obj;

            // Only the first m_nCount entries are copied, so the fixed-size array may hold unused
            // slots past that count.
            for (int i = 0; i < cmBaseRects2.m_nCount; i++)
            {
                MRectR ele = cmBaseRects2.m_rectR[i];
                list.Add(ele);
            }
            // The unmanaged block is freed only after the rectangles have been copied into the
            // managed list.
            Marshal.FreeHGlobal(cmBaseRectsPtr);
            return list;
        }

        /// <summary>
        /// 录屏，全屏或自定义窗口
        /// </summary>
        /// <param name="path"></param>
        /// <param name="audioDevice"></param>
        /// <param name="rate"></param>
        /// <returns></returns>
        public bool StartVideoDesk(string path, AudioDeviceModel audioDevice, int rate, int left, int top, int right, int bottom, int width, int height, bool isOpenAudio, Action<int> fun)
        {
            // The record rate is set before recording starts, with 3000 and 64 as fixed extra
            // parameters, whereas StartVideo chooses the 3000 or 4000 value by DPI.
            CamSDKHelper.camSetRecordRate(rate, 3000, 64);
            // The screen region is given by its edges; width and height are accepted but not
            // passed to the library.
            int result = CamSDKHelper.StartRecordScreen(path, audioDevice.Key, left, top, right, bottom);
            // The call returns true when recording started; volume polling runs only when audio
            // is enabled.
            if (result == 0)
            {
                if (isOpenAudio)
                {
                    // The volume loop runs on a thread-pool task and keeps reporting through fun
                    // until StopVideoDesk clears the static running flag.
                    Task audioTask = new Task(() =>
                    {
                        GetMicrophoneVolume(audioDevice.Key,fun);
                    });
                    audioTask.Start();
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 停止录屏
        /// </summary>
        /// <returns></returns>
        public bool StopVideoDesk()
        {
            // Clearing the flag ends the volume loop started by StartVideoDesk; the loop then
            // reports a final 0.
            CamSDKHelper.StopRecordScreen();
            _getMicrophoneVolumeTreadRuning = false;
            return true;
        }

        /// <summary>
        /// 录像
        /// </summary>
        /// <param name="deviceList"></param>
        /// <param name="audioDevice"></param>
        /// <param name="path"></param>
        /// <param name="videoFormat"></param>
        /// <param name="lLayoutMode"></param>
        /// <param name="rate"></param>
        /// <param name="offsetXArray"></param>
        /// <param name="offsetYArray"></param>
        /// <param name="ImageWidthArray"></param>
        /// <param name="ImageHeightArray"></param>
        /// <returns></returns>
        public bool StartVideo(List<DeviceModel> deviceList, AudioDeviceModel audioDevice, string path, int videoFormat, int lLayoutMode, int rate, int[] offsetXArray,
            int[] offsetYArray, int[] ImageWidthArray, int[] ImageHeightArray,Action<int> fun,int CompressionRadio = 25)
        {
            // Collects the library index of each device to record, in list order; the list must
            // not be empty, since the first key is read below.
            int[] Key_Array = new int[deviceList.Count];

            for (int i = 0; i < deviceList.Count; i++)
            {
                DeviceModel model = deviceList[i];
                Key_Array[i] = model.Key;
            }

            // Sets the layout and per-device placement arrays before recording starts.
            int result = CamSDKHelper.camSetMultiRecordParam(lLayoutMode, offsetXArray, offsetYArray, ImageWidthArray, ImageHeightArray);

            int captureDpi_x = 0, captureDpi_y = 0;
            // The DPI of the first device picks the threshold passed to the rate setting: above
            // 150 it is 3000, otherwise 4000. For example, 200 DPI gives 3000 and 96 DPI gives
            // 4000.
            CamSDKHelper.camGetImageDPI(Key_Array[0], ref captureDpi_x, ref captureDpi_y);
            int LowThreshold = 4000;
            if (captureDpi_x > 150)
            {
                LowThreshold = 3000;
            }

            result = CamSDKHelper.camSetRecordRate(rate, LowThreshold, 64);
            // Only this call's result decides success; the results of the earlier setup calls are
            // overwritten without being checked.
            result = CamSDKHelper.camStartMultiRecord(Key_Array, deviceList.Count, path, audioDevice.Key, videoFormat, CompressionRadio);

            if (result == 0)
            {
                // Unlike StartVideoDesk, the volume loop starts here whenever recording starts,
                // with no audio switch.
                Task audioTask = new Task(() =>
                {
                  GetMicrophoneVolume(audioDevice.Key, fun);
                });
                audioTask.Start();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 停止录像
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool StopVideo(int key)
        {
            // The running flag is cleared before the result is checked, so the volume loop stops
            // even if stopping the recording fails; key is not passed to the library.
            int result = CamSDKHelper.camStopMultiRecord();
            _getMicrophoneVolumeTreadRuning = false;
            if (result == 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Static, so at most one volume loop runs across all instances. It is set when a loop
        /// starts and cleared by StopVideo or StopVideoDesk.
        /// </summary>
        static bool _getMicrophoneVolumeTreadRuning = false;
        static int _microphoneIndex = -1;
        /// <summary>
        /// Polls the microphone level and passes each value to fun. Returns false at once if a loop
        /// is already running or fun is null. Otherwise it blocks its thread until the flag is
        /// cleared, then reports 0 so a level meter drops back, and returns true.
        /// </summary>
        static bool GetMicrophoneVolume(int microphoneIndex, Action<int> fun)
        {
            if (_getMicrophoneVolumeTreadRuning || fun == null)
            {
                return false;
            }
            else
            {
                _getMicrophoneVolumeTreadRuning = true;
                _microphoneIndex = microphoneIndex;
                while (_getMicrophoneVolumeTreadRuning)
                {
                    int volume = CamSDKHelper.camGetMicrophoneVolume(_microphoneIndex);
                    fun(volume);

                    // A short sleep between reads gives roughly 200 polls per second at most,
                    // depending on how long the native read takes.
                    Thread.Sleep(5);
                }

                fun(0);

                return true;
            }
        }


        /// <summary>
        /// Looks up a record rate by exact width and height. For example, 1920 by 1080 gives 10,
        /// 1280 by 720 gives 15, 640 by 480 gives 20, and any size not listed, such as 1024 by 768,
        /// gives 7.
        /// </summary>
        static int GetRecordRateByResolution(int width, int height)
        {
            if (width == 2048 && height == 1536)
            {
                return 7;
            }
            else if (width == 1600 && height == 1200)
            {
                return 10;
            }
            else if (width == 1920 && height == 1080)
            {
                return 10;
            }
            else if (width == 1280 && height == 1024)
            {
                return 10;
            }
            else if (width == 1280 && height == 960)
            {
                return 15;
            }
            else if (width == 1280 && height == 720)
            {
                return 15;
            }
            else if (width == 800 && height == 600)
            {
                return 20;
            }
            else if (width == 640 && height == 480)
            {
                return 20;
            }
            else
                return 7;
        }

        /// <summary>
        /// 开启自动对焦
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool Focus(DeviceModel curDevice)
        {
            // The second argument is fixed at 0; only ERR_NONE counts as success.
            CmCaptureErrorCodeEnum error = (CmCaptureErrorCodeEnum)CamSDKHelper.camAutoFocus(curDevice.Key, 0);
            if (error == CmCaptureErrorCodeEnum.ERR_NONE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取Touch装置上拍照按钮是否被按下
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool GetTouchButtonState(DeviceModel curDevice)
        {
            // True only for the ERR_TOUCH_BUTTON_PRESSED code; OpenDevice uses the same snap-state
            // query to decide whether the button exists at all.
            int rslt = CamSDKHelper.camGetSnapState(curDevice.Key);

            if (rslt == (int)CmCaptureErrorCodeEnum.ERR_TOUCH_BUTTON_PRESSED)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 打开监听按键
        /// </summary>
        /// <returns></returns>
        public int KeyOpenDevice()
        {
            // These key-listening methods pass straight through to the library and return its code
            // unchanged.
            return CamSDKHelper.KeyOpenDevice();
        }

        /// <summary>
        /// 关闭监听按键
        /// </summary>
        /// <returns></returns>
        public int KeyCloseDevice()
        {
            return CamSDKHelper.KeyCloseDevice();
        }

        /// <summary>
        /// 注冊监听异步回调函数
        /// </summary>
        /// <param name="handler"></param>
        public void KeyRegCallBackKeyRecept(KeyReceptHandler handler)
        {
            // The handler is passed straight to the library, which calls it back asynchronously.
            CamSDKHelper.KeyRegCallBackKeyRecept(handler);
        }

        /// <summary>
        /// 是否是162
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool GetIs162Device(DeviceModel curDevice)
        {
            int returnInt = 0;
            // The answer comes through the ref value: 1 means supported. The call's own return
            // code is not checked, so a failed query leaves 0 and gives false.
            CamSDKHelper.camIsSupport162(curDevice.Key, ref returnInt);
            if (returnInt == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是翻拍 
        /// </summary>
        /// <param name="curDevice"></param>
        /// <returns></returns>
        public bool GetIsBook(DeviceModel curDevice)
        {
            int returnInt = 0;
            // As with the 162 query, only an out value of 1 gives true; the return code is
            // ignored.
            CamSDKHelper.camCaptureIsBook(curDevice.Key, ref returnInt);
            if (returnInt == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置灯位置
        /// </summary>
        /// <param name="device"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool SetLamp(DeviceModel device, int level)
        {
            if (device == null)
                return false;
            // Returns false for a null device; otherwise returns the library's bool result
            // directly.
            return CamSDKHelper.camSetLamp(device.Key, level);
        }

        /// <summary>
        /// 是否支持亮度调节
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSuportBrightness(DeviceModel device)
        {
            if (device == null)
                return false;
            // A native result of exactly 1 means brightness adjustment is supported.
            int result = CamSDKHelper.camIsDeviceBrightness(device.Key);
            return result == 1 ? true : false;
        }

        /// <summary>
        /// 是否支持逆光补偿
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSuportBacklightcomp(DeviceModel device)
        {
            if (device == null)
                return false;
            int minValue, maxValue, setpV, value, flags;
            minValue = maxValue = setpV = value = flags = 0;
            // The parameter is treated as adjustable only when the query succeeds and reports a
            // real range. For example, min 0 and max 0 gives false, while min 0 and max 2 gives
            // true.
            int errorMessage = CamSDKHelper.camGetVideoParameter(device.Key, 0, 8, ref minValue, ref maxValue, ref setpV, ref value, ref flags); //VideoProcAmp_BacklightComp = 8
            bool returnValue = false;
            if (errorMessage == 0)
            {
                if (minValue != maxValue)
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }
        /// <summary>
        /// 是否支持灯光
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSuportLamp(DeviceModel device)
        {
            if (device == null)
                return false;
            int info = 0;
            // A successful call with a maximum lamp level above 0 means a lamp is present. For
            // example, a maximum of 3 gives true. A failed call gives false through the final
            // comparison.
            int result = CamSDKHelper.camMaxLampLevel(device.Key, ref info);
            if (result == 0)
            {
                return info > 0 ? true : false;
            }
            return result == 0;
        }
        /// <summary>
        /// 是否支持缩放?
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSupportDeviceScale(DeviceModel device)
        {
            if (device == null)
                return false;
            // A native result of exactly 1 means scaling is supported.
            int result = CamSDKHelper.camIsDeviceScale(device.Key);
            return result == 1 ? true : false;
        }

        /// <summary>
        /// 是否支持旋转
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        public bool IsSupportDeviceRotate(DeviceModel device)
        {
            if (device == null)
                return false;
            // A native result of exactly 1 means rotation is supported.
            int result = CamSDKHelper.camIsDeviceRotate(device.Key);
            return result == 1 ? true : false;
        }

        /// <summary>
        /// 设备是否支持云台?
        /// </summary>
        /// <param name="curDevice"></param> 
        /// <returns></returns>
        public bool GetIsSupportPTZ(DeviceModel curDevice)
        {
            int returnInt = 0;
            // Only an out value of 1 gives true; the call's return code is ignored, and the device
            // must not be null.
            CamSDKHelper.camIsSupportPTZ(curDevice.Key, ref returnInt);
            if (returnInt == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否是AI相机
        /// </summary>
        public bool GetIsAutoAiCapture(DeviceModel deviceModel)
        {
            // This query succeeds on a return of 0, unlike the capability queries above that test
            // for 1.
            int r = CamSDKHelper.camIsAutoAiCaptrue(deviceModel.Key);
            if (r == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the library's translate feature with the given callback; a return of 0 means it
        /// started, and a null device gives false.
        /// </summary>
        public bool SetFigTransCallBack(DeviceModel deviceModel, callbackFingleTranslate autoFigTransHandle)
        {
            if (deviceModel != null)
            {
                var reslut = CamSDKHelper.camStartFingleTranslate(deviceModel.Key, autoFigTransHandle) == 0 ? true : false;
                return reslut;
            }
            return false;
        }

        /// <summary>
        /// A return of 0 means it stopped; a null device gives false without calling the library.
        /// </summary>
        public bool StopAutoFigTrans(DeviceModel deviceModel)
        {
            if (deviceModel != null)
            {
                var reslut = CamSDKHelper.camStopFingleTranslate(deviceModel.Key) == 0 ? true : false;
                return reslut;
            }
            return false;
        }

        public bool IsCanFigTrans(DeviceModel deviceModel)
        {
            // Returns false for every input without asking the library.
            return false;
        }
    }
}
