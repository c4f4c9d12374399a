/*
 * Base view model for one capture device. It holds capability flags and bindable video settings,
 * switches format, resolution and device through IVideoManagerService, and draws incoming frames.
 * DrawFrame is the per-frame entry point: frames go either to the SDL2 renderer or into
 * _mainParameter._tempImageMemory, are converted into RGBFrameModel, and are drawn on the UI
 * dispatcher. Three flags coordinate the threads: isSetting stops drawing during a format,
 * resolution or device change; drawFrameLock drops frames while one is still queued on the
 * dispatcher; and isConverting stops CopyOneRGBFrame from copying during a conversion. Resolution
 * requests are merged on a background task that applies only the newest one, and derived classes
 * supply OpenCamera and the device-open hooks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using SoltaRix.Models;
using System.Windows;
using LanleVel.Log;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Threading;
using SoltaRix.Helpers;
using System.Windows.Media;
using SoltaRix.ViewModels;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Helpers.Record;

namespace SoltaRix.ViewModels.VideoManager
{
    public class BaseDevice : ObservableObject, IDisposable
    {
        #region 声明
        public FrameReceivedHandle _mainHandle;
        public FrameReceivedHandle _mainHandle2;

        /// <summary>
        /// InitFrame and CameraDraw call this on the UI thread, so it must be assigned before the
        /// first frame reaches DrawFrame.
        /// </summary>
        public IVideoManagerServiceDrawFrame _mainDrawFrame;
        /// <summary>
        /// Frame state shared by the capture thread and the UI dispatcher: the raw frame buffer
        /// _tempImageMemory, the _currentSize/_lastSize pair that drives re-initialisation, the
        /// target bitmap, its rect and its stride.
        /// </summary>
        public FrameModel _mainParameter = new FrameModel();
        public IVideoManagerService _iVideoManagerService = null;

        public BaseDevice()
        {
            // The service is taken once from the ViewModelLocator singleton, and every device
            // operation in this class goes through it.
            _iVideoManagerService = ViewModelLocator.GetInstance().IVideoManagerService;
        }

        private bool isNeedCopyFrame = false;
        public bool IsNeedCopyFrame
        {
            get { return isNeedCopyFrame; }
            set { isNeedCopyFrame = value; }
        }
        public int PreviewImageFormat { get; set; }


        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            // Only the frame buffers are released here, through ClearBuffer; no service call is
            // made to close the device.
            ClearBuffer();
        }

        /// <summary>
        /// 手写开关
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetHandWrite(bool isOpen)
        {
            isHandWrite = isOpen;
        }

        private bool isHandWrite = false;
        private bool isOpenRecord = false;

        public void OpenRecord()
        {
            isOpenRecord = true;
        }

        public void CloseRecord()
        {
            isOpenRecord = false;
        }

        private bool isHaveLicence = false;
        public bool IsHaveLicence
        {
            get
            {
                return isHaveLicence;
            }
            set
            {
                isHaveLicence = value;
                RaisePropertyChanged("IsHaveLicence");
            }
        }

        /// <summary>
        /// This setter, Frequency, IsSupportBrightness, IsSupportBackLight, IsSupportLamp,
        /// IsDeviceScale and IsDeviceRotate store the value without raising PropertyChanged, so
        /// bindings do not see later changes.
        /// </summary>
        private bool isSupportFrequency = false;
        public bool IsSupportFrequency
        {
            get { return isSupportFrequency; }
            set { isSupportFrequency = value; }
        }

        private int frequency = 50;
        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        private int defaultFrequency = 50;
        public int DefaultFrequency
        {
            get { return defaultFrequency; }
            set { defaultFrequency = value; }
        }

        private bool isSupportLightCtrl = false;
        public bool IsSupportLightCtrl
        {
            get { return isSupportLightCtrl; }
            set
            {
                // Equal values return early, so re-assigning the same flag raises no notification;
                // IsHaveLicence, IsTouchButtonAvailable and IsFocusAvailability notify even when
                // the value is unchanged.
                if (isSupportLightCtrl == value)
                    return;
                isSupportLightCtrl = value;
                RaisePropertyChanged("IsSupportLightCtrl");
            }
        }

        bool isTouchButtonAvailable = false;
        public bool IsTouchButtonAvailable
        {
            get
            {
                return isTouchButtonAvailable;
            }
            set
            {
                isTouchButtonAvailable = value;
                RaisePropertyChanged("IsTouchButtonAvailable");
            }
        }

        bool isFocusAvailability = false;
        public bool IsFocusAvailability
        {
            get
            {
                return isFocusAvailability;
            }
            set
            {
                isFocusAvailability = value;
                RaisePropertyChanged("IsFocusAvailability");
            }
        }

        private bool isDoubleCamera = false;
        public bool IsDoubleCamera
        {
            get { return isDoubleCamera; }
            set
            {
                if (isDoubleCamera == value) return;
                isDoubleCamera = value;
                RaisePropertyChanged("IsDoubleCamera");
            }
        }

        private bool isSupportBrightness = false;
        public bool IsSupportBrightness
        {
            get { return isSupportBrightness; }
            set
            {
                isSupportBrightness = value;
            }
        }

        private bool isSupportBackLight = false;
        public bool IsSupportBackLight
        {
            get { return isSupportBackLight; }
            set
            {
                isSupportBackLight = value;
            }
        }

        private bool isSupportLamp = false;
        public bool IsSupportLamp
        {
            get { return isSupportLamp; }
            set
            {
                isSupportLamp = value;
            }
        }

        private bool isDeviceScale = false;
        public bool IsDeviceScale
        {
            get { return isDeviceScale; }
            set
            {
                isDeviceScale = value;
            }
        }

        private bool isDeviceRotate = false;
        public bool IsDeviceRotate
        {
            get { return isDeviceRotate; }
            set
            {
                isDeviceRotate = value;
            }
        }

        private bool isSupportPTZ = false;
        public bool IsSupportPTZ
        {
            get { return isSupportPTZ; }
            set
            {
                if (isSupportPTZ == value)
                    return;
                isSupportPTZ = value;
                RaisePropertyChanged("IsSupportPTZ");
            }
        }

        public bool IsOpenLight { get; set; }

        private bool isAutoAiCaptrue = false;
        public bool IsAutoAiCaptrue
        {
            get { return isAutoAiCaptrue; }
            set
            {
                if (isAutoAiCaptrue == value) return;
                isAutoAiCaptrue = value;
                RaisePropertyChanged("IsAutoAiCaptrue");
            }
        }

        private bool isHaveBookDevice = false;
        public bool IsHaveBookDevice
        {
            get { return isHaveBookDevice; }
            set
            {
                if (isHaveBookDevice == value) return;
                isHaveBookDevice = value;
                RaisePropertyChanged("IsHaveBookDevice");
            }
        }

        #endregion

        #region 视频窗体属性
        /// <summary>
        /// If the field is null, for example after ClearBuffer, the getter replaces it with an
        /// empty BitmapImage, so readers never receive null.
        /// </summary>
        private ImageSource videoFrame = new BitmapImage();
        public ImageSource VideoFrame
        {
            get
            {
                if (videoFrame == null)
                    videoFrame = new BitmapImage();
                return videoFrame;
            }
            set
            {
                videoFrame = value;
                RaisePropertyChanged("VideoFrame");
            }
        }

        private ObservableCollection<VideoFormatModel> videoFormatCollection = new ObservableCollection<VideoFormatModel>();
        public ObservableCollection<VideoFormatModel> VideoFormatCollection
        {
            get
            {
                return videoFormatCollection;
            }
            set
            {
                videoFormatCollection = value;
                RaisePropertyChanged("VideoFormatCollection");
            }
        }


        private VideoFormatModel currentFormat = new VideoFormatModel();
        public VideoFormatModel CurrentFormat
        {
            get
            {
                return currentFormat;
            }
            set
            {
                // Null formats, formats with an empty name and the current instance are ignored.
                // If OnCurrentFormatChanged reports failure, currentFormat keeps its old value and
                // no change is raised.
                if (value == null || value.FormatName == "")
                    return;

                if (currentFormat == value)
                    return;

                bool isSetOk = OnCurrentFormatChanged(value);
                if (isSetOk)
                {
                    SetCurrentFormatValue(value);
                }
            }
        }
        /// <summary>
        /// Asks the service to switch format. On success it reloads the resolutions for that format
        /// and device, rebuilds the recording list, and selects the first resolution. It returns
        /// false only when the service rejects the format.
        /// </summary>
        private bool OnCurrentFormatChanged(VideoFormatModel curFormat)
        {
            if (curFormat == null)
                return true;

            // isSetting blocks frame drawing for the whole format switch. It is cleared when the
            // switch ends, whether or not it succeeded.
            isSetting = true;

            var isChanged = false;
            if (_iVideoManagerService.SetCurrentVideoFormat(curFormat))
            {
                // Assigning through the property replaces the whole collection and raises
                // ResolutionCollection for bindings.
                ResolutionCollection = _iVideoManagerService.InitResolutionCollection(curFormat.Device, curFormat);
                if (ResolutionCollection.Count > 0)
                {
                    InitVideoResolutionCollection();
                    // SetCurrentResolutionValue only records and notifies the value. Unlike the
                    // CurrentResolution setter, it queues no SetCurrentResolution call to the
                    // device.
                    SetCurrentResolutionValue(ResolutionCollection[0]);
                }

                isSetting = false;
                isChanged = true;
            }
            isSetting = false;
            return isChanged;
        }

        private ObservableCollection<ResolutionModel> resolutionCollection = new ObservableCollection<ResolutionModel>();
        public ObservableCollection<ResolutionModel> ResolutionCollection
        {
            get
            {
                return resolutionCollection;
            }
            set
            {
                resolutionCollection = value;
                RaisePropertyChanged("ResolutionCollection");
            }
        }

        private ResolutionModel currentResolution = new ResolutionModel();
        public ResolutionModel CurrentResolution
        {
            get
            {
                return currentResolution;
            }
            set
            {
                // Null or zero-sized resolutions are ignored, as are values equal to the current
                // one by reference or Equals.
                if (value == null || value.Width == 0 || value.Height == 0)
                    return;

                if (currentResolution == value || currentResolution.Equals(value))
                    return;                

                LogHelper.LogInfo("Set CurrentResolution");
                // The change is queued, not applied here. Only after the service accepts it does
                // the callback run on the background task, and it stores the resolution the
                // service reports as current rather than the value requested. If the change fails,
                // currentResolution keeps its old value.
                CallOnCurrentResolutionChanged(value, () =>
                {
                    var curRs = _iVideoManagerService.GetCurrentResolution(CurrentDevice, ResolutionCollection);
                    SetCurrentResolutionValue(curRs);
                });
            }
        }

        /// <summary>
        /// Set by SetCurrentResolutionValue, and again when the resolution task finishes, to the
        /// value passed by the call that created that task.
        /// </summary>
        public ResolutionModel currentShowResolution;
        public void SetCurrentFormatValue(VideoFormatModel value)
        {
            currentFormat = value;
            RaisePropertyChanged("CurrentFormat");
        }
        /// <summary>
        /// Writes the field and currentShowResolution directly, skipping the setter's guards and
        /// the service, and then notifies bindings.
        /// </summary>
        public void SetCurrentResolutionValue(ResolutionModel value)
        {
            currentResolution = value;
            currentShowResolution = currentResolution;
            RaisePropertyChanged("CurrentResolution");
        }

        private bool isChangingResolution = false;
        public bool IsChangingResolution
        {
            get { return isChangingResolution; }
            set
            {
                if (isChangingResolution == value) return;
                isChangingResolution = value;
                RaisePropertyChanged("IsChangingResolution");
            }
        }

        bool isChangingFormat = false;
        public bool IsChangingFormat
        {
            get
            {
                return isChangingFormat;
            }
            set
            {
                isChangingFormat = value;
                RaisePropertyChanged("IsChangingFormat");
            }
        }

        private bool isVideoShow = false;
        public bool IsVideoShow
        {
            get { return isVideoShow; }
            set
            {
                if (isVideoShow != value)
                {
                    isVideoShow = value;
                    RaisePropertyChanged("IsVideoShow");
                    // Asks WPF to re-evaluate command CanExecute, because commands may depend on
                    // whether video is shown.
                    CommandManager.InvalidateRequerySuggested();
                }
            }
        }

        public Task taskCallOnCurrentResolutionChanged = null;
        /// <summary>
        /// Pending resolution requests. Callers clear the list before adding, so it holds at most
        /// one entry, and a newer request replaces an unapplied older one.
        /// </summary>
        public List<ResolutionModel> listCallOnCurrentResolutionChanged = new List<ResolutionModel>();
        /// <summary>
        /// Marks a resolution change in progress, hides the video and publishes a
        /// ChangingResolution event before touching the device. It returns at once when there is no
        /// device or the device name is empty. A worker task starts only if none is running; a
        /// running task picks up the new request after its wait. Example: A starts the task, then B
        /// and then C arrive while A is being applied. The list ends holding only C, so C is
        /// applied after one second and B never is. Every applied request uses the callback fun of
        /// the call that started the task.
        /// </summary>
        public void CallOnCurrentResolutionChanged(ResolutionModel value, Action fun = null)
        {
            if (CurrentDevice == null || CurrentDevice.DeviceName == "")
                return;
            IsChangingResolution = true;
            IsVideoShow = false;
            EventAggregator<VideoBeforeOptionEventArgs>.Instance.Publish(null, new VideoBeforeOptionEventArgs()
            {
                Status = VideoManagerStatus.ChangingResolution
            });
            // The worker task reads and clears this list on another thread, so every access to it
            // takes the lock.
            lock (listCallOnCurrentResolutionChanged)
            {
                listCallOnCurrentResolutionChanged.Clear();
                listCallOnCurrentResolutionChanged.Add(value);
            }

            if (taskCallOnCurrentResolutionChanged == null || taskCallOnCurrentResolutionChanged.IsCompleted)
            {
                taskCallOnCurrentResolutionChanged = new Task(() =>
                {
                    int nListCount = 0;
                    lock (listCallOnCurrentResolutionChanged)
                    {
                        nListCount = listCallOnCurrentResolutionChanged.Count;
                    }


                    while (nListCount > 0)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            IsVideoShow = false;
                        });

                        ResolutionModel curRs = null;
                        lock (listCallOnCurrentResolutionChanged)
                        {
                            // Takes the newest request and empties the list. Any request added
                            // from now on is seen by the count check after the sleep.
                            int index = listCallOnCurrentResolutionChanged.Count - 1;
                            curRs = listCallOnCurrentResolutionChanged[index];
                            listCallOnCurrentResolutionChanged.Clear();
                        }

                        // The callback runs only when the service accepted the resolution, and it
                        // runs on this worker thread.
                        if (OnCurrentResolutionChanged(curRs))
                        {
                            if (fun != null)
                            {
                                fun();
                            }
                        }
                        // Pauses one second after each attempt before checking for a newer
                        // request, so IsChangingResolution stays true for at least one second per
                        // applied request.
                        int nOpenForTime = 1000;                        
                        Thread.Sleep(nOpenForTime);
                        lock (listCallOnCurrentResolutionChanged)
                        {
                            nListCount = listCallOnCurrentResolutionChanged.Count;
                        }                        
                    }

                    // Runs once, after no requests remain, to clear the changing state and let
                    // commands re-evaluate.
                    ApplicationHelper.Invoke(() =>
                    {
                        IsChangingResolution = false;
                        CommandManager.InvalidateRequerySuggested();
                        currentShowResolution = value;
                    });  
                });

                taskCallOnCurrentResolutionChanged.Start();
            }
        }

        /// <summary>
        /// Read by DrawFrame and by CameraDraw's queued action to skip drawing. It is set by the
        /// format, resolution and device-change paths.
        /// </summary>
        public bool isSetting = false;
        /// <summary>
        /// Runs on the resolution worker task. A null resolution counts as success only when
        /// CurrentFormat is null, and a zero width or height counts as failure without any call to
        /// the device.
        /// </summary>
        private bool OnCurrentResolutionChanged(ResolutionModel curResolution)
        {
            if (curResolution == null)
            {
                if (CurrentFormat == null)
                    return true;
                else
                    return false;
            }
            if (curResolution.Width == 0 || curResolution.Height == 0)
                return false;


            isSetting = true;
            var isChanged = false;
            // The device is paused (false) around the resolution change and restored (true)
            // after it, whether or not the change succeeded.
            PauseDevice(false);
            if (_iVideoManagerService.SetCurrentResolution(curResolution))
            {
                // isSetting is cleared after the attempt whether or not the service accepts the
                // resolution. DrawFrame returns false while it is set.
                isSetting = false;
                isChanged = true;
            }
            isSetting = false;
            PauseDevice(true);
            User32Helper.ClearMemory();
            return isChanged;
            
        }

        /// <summary>
        /// Returns false without calling the service when there is no device or its Key is
        /// negative. Otherwise it returns the service's result.
        /// </summary>
        public bool PauseDevice(bool bPause)
        {
            if (CurrentDevice != null && CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.PauseDevice(CurrentDevice, bPause);
            }
            return false;
        }

        /// <summary>
        /// Uses the same guard as PauseDevice: no device or a negative Key returns false and leaves
        /// the lamp untouched.
        /// </summary>
        public bool SetLamp(int level)
        {
            if (CurrentDevice != null && CurrentDevice.Key >= 0)
            {
                return _iVideoManagerService.SetLamp(CurrentDevice, level);
            }
            return false;
        }

        public CmCaptureErrorCodeEnum ErrorCode = CmCaptureErrorCodeEnum.ERR_NONE;
        /// <summary>
        /// The base implementation opens nothing and reports success. Derived classes supply the
        /// device-specific open.
        /// </summary>
        public virtual bool OpenCamera(int cWidth = 0, int cHeight = 0, int videoFormat = 0)
        {
            return true;
        }
        #endregion

        #region 视频重开

        private DeviceModel currentDevice = new DeviceModel();
        public DeviceModel CurrentDevice
        {
            get
            {
                return currentDevice;
            }
            set
            {
                // Null and Equals-equal devices are ignored. Setting this only records the device
                // and notifies bindings; opening goes through OnCurrentDeviceChanged.
                if (value == null)
                    return;
                if (currentDevice.Equals(value))
                    return;
                currentDevice = value;
                RaisePropertyChanged("CurrentDevice");

            }
        }
        public bool IsHasRelease { get; set; }

        public bool IsDeviceOpened { get; set; }

        #endregion

        #region 录播

        /// <summary>
        /// Stores the value without the CurrentVideoResolution setter's logic, so no device
        /// resolution change is queued.
        /// </summary>
        public void SetCurrentVideoResolutionValue(ResolutionModel value)
        {
            currentVideoResolution = value;
            RaisePropertyChanged("CurrentVideoResolution");
        }
        public ObservableCollection<ResolutionModel> videoResolutionCollection = new ObservableCollection<ResolutionModel>();

        public ObservableCollection<ResolutionModel> VideoResolutionCollection
        {
            get
            {
                return videoResolutionCollection;
            }
            private set
            {
                videoResolutionCollection = value;
                RaisePropertyChanged("VideoResolutionCollection");
            }
        }

        private bool isVideoModel = false;
        public bool IsVideoModel
        {
            get
            {
                return isVideoModel;
            }
            set
            {
                if (isVideoModel == value)
                    return;

                isVideoModel = value;

                RaisePropertyChanged("IsVideoModel");
               
            }
        }

        /// <summary>
        /// Rebuilds the recording resolutions from ResolutionCollection. An entry is kept when both
        /// its width and its height, as text, pass ResolutionsForVideo.Contains; for example,
        /// 1920x1080 checks "1920" and "1080". The first kept entry is assigned through the
        /// CurrentVideoResolution setter, so in video mode this also queues a device resolution
        /// change. The method always returns true.
        /// </summary>
        public bool InitVideoResolutionCollection()
        {
            VideoResolutionCollection.Clear();
            var usableResolution = App.SoftwareModel.ResolutionsForVideo;
            foreach (var rsItem in ResolutionCollection)
            {
                if (usableResolution.Contains(rsItem.Width.ToString()) && usableResolution.Contains(rsItem.Height.ToString()))
                {
                    VideoResolutionCollection.Add(rsItem);
                }
            }
            if (VideoResolutionCollection.Count > 0)
            {
                CurrentVideoResolution = VideoResolutionCollection[0];
            }
            return true;
        }

        private ResolutionModel currentVideoResolution = new ResolutionModel();
        public ResolutionModel CurrentVideoResolution
        {
            get
            {
                return currentVideoResolution;
            }
            set
            {

                // The current value is compared by reference and Equals. Outside video mode, the
                // new value is only stored and announced, and the device is left unchanged.
                if (currentVideoResolution == value || currentVideoResolution.Equals(value))
                    return;
                

                if (!IsVideoModel)
                {
                    currentVideoResolution = value;
                    RaisePropertyChanged("CurrentVideoResolution");
                }
                else
                {
                    // In video mode, null falls back to the first recording resolution, or is
                    // ignored when that list is empty.
                    if (value == null)
                    {
                        if (VideoResolutionCollection != null && VideoResolutionCollection.Count != 0)
                        {
                            value = VideoResolutionCollection[0];
                        }
                        else
                        {
                            return;
                        }
                    }
                    // The change is queued like CurrentResolution. The property then takes the
                    // resolution the service reports as current once the change succeeds.
                    CallOnCurrentResolutionChanged(value, () =>
                    {
                        var curRs = _iVideoManagerService.GetCurrentResolution(CurrentDevice, ResolutionCollection);
                        SetCurrentVideoResolutionValue(curRs);
                    });
                }                
                
            }
        }
        #endregion

        #region 设备打开/释放相关

        /// <summary>
        /// Opens curDevice through the service at the requested size and format index and wires
        /// handle to receive its frames. It returns true without opening anything when curDevice is
        /// null or lacks a VID or PID, and false when the service fails.
        /// </summary>
        protected bool OnCurrentDeviceChanged(DeviceModel curDevice, int cWidth, int cHeight, int videoFormatIndex, FrameReceivedHandle handle)
        {
            if (curDevice == null)
                return true;   

            var isChanged = false;

            // Both resolutions are reset through their setters before the open, so each setter's
            // guards decide whether the reset takes effect.
            CurrentResolution = new ResolutionModel();
            CurrentVideoResolution = new ResolutionModel();

            if (string.IsNullOrEmpty(curDevice.VID) || string.IsNullOrEmpty(curDevice.PID))
                return true;

            CmCaptureErrorCodeEnum errorCode = CmCaptureErrorCodeEnum.ERR_NONE;
            // The service fills errorCode on failure, and that code is passed to OpenDeviceFailed.
            if (_iVideoManagerService.OpenDevice(curDevice, videoFormatIndex, new ResolutionModel
            {
                Width = cWidth,
                Height = cHeight
            }, ref errorCode, handle))
            {
                isChanged = true;
                // The field is written directly, so no CurrentDevice change notification is raised
                // here. isSetting is set here and cleared by OpenDeviceSucessed.
                this.currentDevice = curDevice;
                this.isSetting = true;
                OpenDeviceSucessed(cWidth, cHeight, videoFormatIndex);
            }
            else
            {
                OpenDeviceFailed(errorCode);
            }

            return isChanged;
        }

        public virtual void ReleaseWorkingResource()
        {

        }
        /// <summary>
        /// Called after a successful open, with isSetting already true. The base implementation is
        /// empty and leaves isSetting set, so DrawFrame keeps returning false until other code
        /// clears it.
        /// </summary>
        public virtual void OpenDeviceSucessed(int cWidth, int cHeight, int videoFormat)
        {

        }

        /// <summary>
        /// Receives the service's error code after a failed open; the base implementation does
        /// nothing.
        /// </summary>
        public virtual void OpenDeviceFailed(CmCaptureErrorCodeEnum errorCode)
        {

        }


        #endregion

        #region 图像复制、绘制
        /*视频画面 +++ start*/
        private bool isOpenRGBDraw = false;

        /// <summary>
        /// In SDL2 mode, this chooses whether frames are also converted and written to the WPF
        /// bitmap (true) or only handed to the SDL renderer (false).
        /// </summary>
        public bool IsOpenRGBDraw
        {
            get { return isOpenRGBDraw; }
            set { isOpenRGBDraw = value; }
        }
        /// <summary>
        /// Copies the latest converted RGB frame into the caller's buffer, reallocating it whenever
        /// its size differs from RGBFrameModel. The caller owns frameModel.Data and must free it.
        /// Example: on the first call Data is zero, so DataSize bytes are allocated and the frame
        /// is copied. The call returns early when no RGB frame exists yet, and it skips only the
        /// copy while a conversion is running.
        /// </summary>
        public void CopyOneRGBFrame(ref CopyFrameModel frameModel)
        {
            if (RGBFrameModel.Data == IntPtr.Zero)
                return;
            if (frameModel.Data == IntPtr.Zero || frameModel.DataSize != RGBFrameModel.DataSize)
            {
                frameModel.DataSize = RGBFrameModel.DataSize;
                frameModel.Width = RGBFrameModel.Width;
                frameModel.Height = RGBFrameModel.Height;

                if (frameModel.Data != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(frameModel.Data);
                }
                frameModel.Data = Marshal.AllocHGlobal(frameModel.DataSize);
            }
            if (isConverting)
                return;
            CopyMemory(frameModel.Data, RGBFrameModel.Data, RGBFrameModel.DataSize);
        }

        /// <summary>
        /// 判断标志，防止转图像过程中去复制
        /// </summary>
        private bool isConverting { get; set; }


        /// <summary>
        /// Fills RGBFrameModel from a raw frame. A size of exactly width*height*3 is copied as-is;
        /// any other size, for example 460800 bytes for 640x480, goes through camYUV420ToRGB with
        /// the device's Key. The buffer is reallocated when it is missing or its DataSize is not
        /// width*height*3; with PreviewImageFormat 0 the buffer is sized from size instead.
        /// </summary>
        private void ConvertRGB(IntPtr src, int width, int height, int size)
        {
            isConverting = true;
            if (RGBFrameModel.Data == IntPtr.Zero || RGBFrameModel.DataSize != width * height * 3)
            {
                if (PreviewImageFormat == 0)
                {
                    RGBFrameModel.DataSize = size;
                }
                else
                {
                    RGBFrameModel.DataSize = width * height * 3;
                }
                RGBFrameModel.Width = width;
                RGBFrameModel.Height = height;

                if (RGBFrameModel.Data != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(RGBFrameModel.Data);
                }
                RGBFrameModel.Data = Marshal.AllocHGlobal(RGBFrameModel.DataSize);
            }
            if (size != width * height * 3)
            {
                CamSDKHelper.camYUV420ToRGB(CurrentDevice.Key, src, RGBFrameModel.Data, width, height, 0);
            }
            else
            {
                CopyMemory(RGBFrameModel.Data, src, size);
            }
            isConverting = false;
        }
        /// <summary>
        /// 判断有没有kCopy帧
        /// </summary>
        private long FrameCount { get; set; }

        private DispatcherPriority drawFrameDispatcherProperty = DispatcherPriority.Normal;
        public void SetDispatcherProerty(DispatcherPriority dispatcherPriority)
        {
            drawFrameDispatcherProperty = dispatcherPriority;
        }
        /// <summary>
        /// Set when a frame is handed to CameraDraw and cleared by the queued UI action. At most
        /// one frame waits on the dispatcher, and frames that arrive meanwhile are dropped by the
        /// render methods.
        /// </summary>
        bool drawFrameLock =false;

        /// <summary>
        /// Called on the capture thread. It converts the buffered frame to RGB, unless a recording
        /// insert is in progress or no buffer exists, and then queues the drawing on the UI
        /// dispatcher.
        /// </summary>
        protected void CameraDraw(int width, int height, int size, bool isSDL,Action funDraw)
        {
            try
            {
                drawFrameLock = true;
                if (!VRecordHelper.IsInserting && _mainParameter._tempImageMemory != IntPtr.Zero)
                {
                    ConvertRGB(_mainParameter._tempImageMemory, width, height, size);
                }
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!isSetting)
                    {
                        // Frames of exactly width*height*3 bytes go to _mainDrawFrame. Other
                        // frames are drawn from the converted RGB buffer into the WriteableBitmap,
                        // using _rect and _widthStep.
                        if (size == width * height * 3)
                        {
                            _mainDrawFrame.DrawFrame(_mainParameter._tempImageMemory, width, height, size, _mainParameter);
                        }
                        else
                        {
                            if (RGBFrameModel.Data != IntPtr.Zero && RGBFrameModel.DataSize > 0)
                                (_mainParameter._videoFrame as WriteableBitmap).WritePixels(_mainParameter._rect, RGBFrameModel.Data, RGBFrameModel.DataSize, _mainParameter._widthStep);
                        }
                        if (funDraw != null)
                        {
                            funDraw();
                        }
                    }
                    // The lock is released even when isSetting skipped the drawing, so the next
                    // frame can be queued.
                    drawFrameLock = false;
                }));                
            }
            catch (Exception)
            {

            }           
        }

        /// <summary>
        /// 初始化Frame
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="size"></param>
        /// <param name="funInit"></param>
        protected void InitFrame(int width, int height, int size, Action funInit)
        {
            // Re-initialises only when the frame size changes. Example: the first frame of 921600
            // bytes differs from _lastSize 0, so InitFrame runs; later frames of the same size
            // skip it. Dispatcher.Invoke blocks the capture thread until the UI-side
            // initialisation ends. ImageRenderDraw then copies size bytes into _tempImageMemory,
            // so that buffer must hold at least size bytes by then.
            _mainParameter._currentSize = size;
            if (_mainParameter._currentSize != _mainParameter._lastSize)
            {
                _mainParameter._lastSize = _mainParameter._currentSize;
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _mainDrawFrame.InitFrame(width, height, size, _mainParameter);
                    if (funInit != null)
                    {
                        funInit();
                        User32Helper.ClearMemory();
                    }
                }));
            }
        }

        /// <summary>
        /// Frees both native frame buffers and resets the sizes to 0, so the next frame triggers
        /// InitFrame again. Setting VideoFrame to null notifies bindings, and the getter then
        /// returns a new empty BitmapImage.
        /// </summary>
        protected void ClearBuffer()
        {
            if (_mainParameter._tempImageMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_mainParameter._tempImageMemory);
                _mainParameter._tempImageMemory = IntPtr.Zero;
            }
            _mainParameter._currentSize = 0;
            _mainParameter._lastSize = 0;
            _mainParameter._rect = new Int32Rect();
            _mainParameter._videoFrame = null;
            VideoFrame = null;
            if (RGBFrameModel != null && RGBFrameModel.Data != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(RGBFrameModel.Data);
                RGBFrameModel.Data = IntPtr.Zero;
                RGBFrameModel.DataSize = 0;
                RGBFrameModel.Width = 0;
                RGBFrameModel.Height = 0;
            }
        }

        /// <summary>
        /// Native kernel32 copy of Length bytes with no bounds checking. Each caller sizes the
        /// destination before calling it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "CopyMemory")]
        public static extern void CopyMemory(IntPtr Destination, IntPtr Source, int Length);

        /// <summary>
        /// Per-frame entry point. It returns false while isSetting or
        /// DeviceOpManager.isUpdateVideoManager is set, or when no WPF Application exists.
        /// Otherwise it routes by App.RenderMode and returns true.
        /// </summary>
        public virtual bool DrawFrame(IntPtr src, int width, int height, int size, Action funInit, 
            Action funDraw,
            bool isNeedA5)
        {
            if (isSetting || DeviceOpManager.isUpdateVideoManager)
                return false;
            if (System.Windows.Application.Current != null)
            {
                if (SoltaRix.App.RenderMode == Enums.SRenderMode.SDL2)
                {
                    return SDL2RenderDraw(src, width, height, size, funInit, funDraw);
                }
                return ImageRenderDraw(src, width, height, size, funInit, funDraw);
            }

            return false;
        }
       
        /// <summary>
        /// Holds the most recent converted RGB frame. ConvertRGB writes it on the capture thread,
        /// CameraDraw's UI action and CopyOneRGBFrame read it, and ClearBuffer frees it.
        /// </summary>
        CopyFrameModel RGBFrameModel = new CopyFrameModel();
       
        /// <summary>
        /// InitFrame runs for every frame, so size changes are handled even for frames dropped
        /// because another draw is still pending.
        /// </summary>
        private bool ImageRenderDraw(IntPtr src, int width, int height, int size, Action funInit, Action funDraw)
        {
            InitFrame(width, height, size, funInit);
            if (!drawFrameLock)
            {
                CopyMemory(_mainParameter._tempImageMemory, src, size);
                CameraDraw(width, height, size, false, funDraw);
            }            
            return true;
        }

        private bool SDL2RenderDraw(IntPtr src, int width, int height, int size, Action funInit, Action funDraw)
        {
            // Every frame reaches the SDL renderer, keyed by the device Key, whether or not
            // drawFrameLock is set.
            PreViewControl.SDLRenderSvc.SDL2_PreViewImage(CurrentDevice.Key, src, width, height, size);
            InitFrame(width, height, size, funInit);
            //SDL绘制
            if (!IsOpenRGBDraw)
            {                
                //免驱方式SDL的情况，为了使界面显示效果跟升级式一致
                //这里等数据返回后再变为显示界面，不然会有闪烁情况
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    if (funDraw != null)
                    {
                        funDraw();
                    }

                }));                
            }
            else
            {
                // As in ImageRenderDraw, a frame that arrives while another is still queued is not
                // copied or drawn.
                if (!drawFrameLock)
                {
                    //RGB方式SDL的情况
                    //RGB方式要生成视频帧，操作会导致界面操作卡顿
                    //为了解决卡顿的问题这里把读取数据和处理过程异步
                    CopyMemory(_mainParameter._tempImageMemory, src, size);
                    CameraDraw(width, height, size, true, funDraw);
                }
            }
            
            return true;
        }

        /*采集图像绘制*** End */
        #endregion
    }
}
