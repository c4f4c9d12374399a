using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;

namespace SoltaRix.Services
{
    /// <summary>
    /// Camera service: SDK start, devices, formats, resolutions, capture, recording and device abilities.
    /// </summary>
    public interface IVideoManagerService
    {
        #region SDK
        int InitService();
        int UpdateService();
        bool UnInitService();
        bool RegisterDeviceChanged(DeviceChangedHandle deviceChangedHandle);
        #endregion

        #region Device
        ObservableCollection<DeviceModel> InitDeviceCollection();
        bool CheckNetDevAuthentication(int deviceIndex, string deviceAccount, string devicePassword);
        bool OpenDevice(DeviceModel curDevice, int curVideoFormat, ResolutionModel curResolution,
                        ref CmCaptureErrorCodeEnum err, FrameReceivedHandle funHandle);
        bool CloseDevice(DeviceModel curDevice);
        bool PauseDevice(DeviceModel curDevice, bool bPause);
        bool PauseSubDevice(DeviceModel subDevice, bool bPause);
        ObservableCollection<VideoFormatModel> InitVideoFormatCollection(DeviceModel device);
        bool SetCurrentVideoFormat(VideoFormatModel format);
        ObservableCollection<ResolutionModel> InitResolutionCollection(DeviceModel device, VideoFormatModel format);
        bool SetCurrentResolution(ResolutionModel resolution);
        ResolutionModel GetCurrentResolution(DeviceModel curDevice, ObservableCollection<ResolutionModel> collection);
        int GetCurrentDPI(DeviceModel curDevice);
        int GetDimension(DeviceModel curDevice);
        ObservableCollection<AudioDeviceModel> InitAudioDeviceCollection();
        #endregion

        #region Capture
        bool Capture(DeviceModel curDevice, string path);
        bool CaptureM(DeviceModel curDevice, string srcPath);
        bool StartAutoCaptureTiming(DeviceModel curDevice, int type, int totalValue, AutoCaptureHandler handler, bool detection);
        bool StopAutoCaptureTiming(DeviceModel curDevice);
        bool PauseAutoCapture(DeviceModel curDevice, bool style);
        bool SetCroppingStyle(int deviceKey, CroppingEnum value, bool isSpecirType);
        List<MRectR> GetCroppingPosFromPreview(DeviceModel curDevice);
        #endregion

        #region Record
        bool StartVideoDesk(string path, AudioDeviceModel audioDevice, int rate, int left, int top, int right, int bottom, int width, int height, bool isOpenAudio, Action<int> fun);
        bool StopVideoDesk();
        bool StopVideo(int key);
        #endregion

        #region Device abilities
        bool Focus(DeviceModel curDevice);
        int KeyOpenDevice();
        int KeyCloseDevice();
        void KeyRegCallBackKeyRecept(KeyReceptHandler handler);
        bool GetIsBook(DeviceModel curDevice);
        bool SetLamp(DeviceModel device, int level);
        bool IsSuportBrightness(DeviceModel device);
        bool IsSuportBacklightcomp(DeviceModel device);
        bool IsSuportLamp(DeviceModel device);
        bool IsSupportDeviceScale(DeviceModel device);
        bool IsSupportDeviceRotate(DeviceModel device);
        bool GetIsSupportPTZ(DeviceModel curDevice);
        bool GetIsAutoAiCapture(DeviceModel deviceModel);
        bool IsCanFigTrans(DeviceModel deviceModel);
        #endregion
    }
}
