using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Visualizer;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// The devices: the camera SDK, the main camera (MainDeviceScene), the sub camera, the key
    /// button and the microphones. Every device call goes through the IVideoManagerService the
    /// locator holds.
    /// </summary>
    public class VideoManagerViewModel : BaseViewModel
    {
        #region Fields

        private MainDeviceScene mainDeviceScene;
        private SubDevice subDevice;
        private DeviceModel tmpDevice;
        private bool isLicense;
        private bool isHasKeyButton;
        private bool isMainCameraEnable;
        private bool isInCapture;
        private ObservableCollection<AudioDeviceModel> audioDeviceCollection = new ObservableCollection<AudioDeviceModel>();
        private AudioDeviceModel currentAudioDevice;

        /// <summary>
        /// Callbacks handed to the SDK are kept here, so they live as long as the SDK holds them.
        /// </summary>
        private DeviceChangedHandle deviceChangedHandle;
        private KeyReceptHandler keyReceptHandler;
        private AutoCaptureHandler autoCaptureHandler;

        /// <summary>
        /// The tool bar state of the page shown, whose sub camera switch is followed.
        /// </summary>
        private ToolBarParameterModel subCameraSwitch;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The main camera and the list of main cameras.
        /// </summary>
        public MainDeviceScene MainDeviceScene
        {
            get { return mainDeviceScene; }
            set
            {
                mainDeviceScene = value;
                RaisePropertyChanged("MainDeviceScene");
            }
        }

        /// <summary>
        /// The sub camera and the list of sub cameras.
        /// </summary>
        public SubDevice SubDevice
        {
            get { return subDevice; }
            set
            {
                subDevice = value;
                RaisePropertyChanged("SubDevice");
            }
        }

        /// <summary>
        /// The main camera kept while the session is locked or the system sleeps, to open it again.
        /// </summary>
        public DeviceModel TmpDevice
        {
            get { return tmpDevice; }
            set
            {
                tmpDevice = value;
                RaisePropertyChanged("TmpDevice");
            }
        }

        /// <summary>
        /// Whether the camera SDK loaded with a licence; without it nothing is captured.
        /// </summary>
        public bool IsLicense
        {
            get { return isLicense; }
            set
            {
                isLicense = value;
                RaisePropertyChanged("IsLicense");
            }
        }

        /// <summary>
        /// Whether a key button device is connected.
        /// </summary>
        public bool IsHasKeyButton
        {
            get { return isHasKeyButton; }
            set
            {
                isHasKeyButton = value;
                RaisePropertyChanged("IsHasKeyButton");
            }
        }

        /// <summary>
        /// Whether any sub camera is connected.
        /// </summary>
        public bool IsHaveSubCamera
        {
            get { return SubDevice.DeviceCollection.Count > 0; }
        }

        /// <summary>
        /// Whether a main camera can be chosen.
        /// </summary>
        public bool IsMainCameraEnable
        {
            get { return isMainCameraEnable; }
            set
            {
                isMainCameraEnable = value;
                RaisePropertyChanged("IsMainCameraEnable");
            }
        }

        /// <summary>
        /// Set while a capture is taken.
        /// </summary>
        public bool IsInCapture
        {
            get { return isInCapture; }
            set
            {
                isInCapture = value;
                RaisePropertyChanged("IsInCapture");
            }
        }

        /// <summary>
        /// The microphones.
        /// </summary>
        public ObservableCollection<AudioDeviceModel> AudioDeviceCollection
        {
            get { return audioDeviceCollection; }
            set
            {
                audioDeviceCollection = value;
                RaisePropertyChanged("AudioDeviceCollection");
            }
        }

        /// <summary>
        /// The microphone recordings use.
        /// </summary>
        public AudioDeviceModel CurrentAudioDevice
        {
            get { return currentAudioDevice; }
            set
            {
                currentAudioDevice = value;
                RaisePropertyChanged("CurrentAudioDevice");
            }
        }

        private IVideoManagerService Service
        {
            get { return ViewModelLocator.GetInstance().IVideoManagerService; }
        }

        #endregion Properties

        #region Override

        protected override void InitializedAttribute()
        {
            MainDeviceScene = new MainDeviceScene(0);
            SubDevice = new SubDevice();
            InitFrameHandle();
        }

        protected override void InitializedCommand()
        {
            EventAggregator<VideoLecenseChangedArg>.Instance.Event += (s, e) => IsLicense = e.IsLencense;
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += (s, e) => WatchSubCameraSwitch(e.ToolBarParameter);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        #endregion Override

        #region Start and stop

        /// <summary>
        /// Loads the camera SDK, lists the devices and opens the main camera; once the main
        /// window has built its pages (App.StartSing) it announces the devices. Runs on a worker
        /// thread.
        /// </summary>
        public void InitVideoManager()
        {
            try
            {
                App.IsOnInitSDK = true;
                DeviceOpManager.RegisterDarwImageType();
                int result = Service.InitService();
                // The SDK reports a missing licence as a failed load.
                IsLicense = result != (int)CaptureInitResultEnum.FAILURE;
                App.IsOnInitSDK = false;
                LogHelper.LogInfo("Camera SDK init result:" + result);

                ObservableCollection<DeviceModel> list = GetDeviceList();
                ApplicationHelper.Invoke(() => LoadDeviceList(list));
                OpenMainCamera();

                App.StartSing.WaitOne();
                // The page shown may have had its sub camera on since the last time.
                if (subCameraSwitch != null && subCameraSwitch.IsOpenSubCamera)
                    OpenSubCamera();
                ApplicationHelper.Invoke(() =>
                {
                    EventAggregator<VideoLecenseChangedArg>.Instance.Publish(this, new VideoLecenseChangedArg { IsLencense = IsLicense });
                    EventAggregator<DeviceInitSucessEventArg>.Instance.Publish(this, new DeviceInitSucessEventArg());
                    EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg { CurDeviceModel = MainDeviceScene.CurrentDevice });
                });
            }
            catch (Exception ex)
            {
                App.IsOnInitSDK = false;
                LogHelper.LogError(ex);
                // A camera SDK that can't load lists no camera: the video view shows it as for an empty list.
                if (MainDeviceScene.DeviceCollection.Count == 0)
                    ApplicationHelper.Invoke(() => EventAggregator<VideoBeforeOptionEventArgs>.Instance.Publish(this, new VideoBeforeOptionEventArgs { Status = VideoManagerStatus.NoDevice }));
            }
        }

        /// <summary>
        /// Opens the main camera at the preview size saved last time (the first size when none).
        /// </summary>
        private bool OpenMainCamera()
        {
            if (MainDeviceScene.DeviceCollection.Count <= 0)
                return false;
            int width = LastSettingHelper.ReadValue<int>("Key_Software_PreviewWidth");
            int height = LastSettingHelper.ReadValue<int>("Key_Software_PreviewHeight");
            bool isOpened = MainDeviceScene.OpenCamera(width, height, 0);
            LogHelper.LogInfo("Open main camera " + MainDeviceScene.CurrentDevice.DeviceName + ":" + isOpened);
            if (isOpened)
            {
                // Its frames go to the SDL pane of its key (BaseDevice.SDL2RenderDraw); the pane
                // is laid out in the video view once the main window has built its pages.
                App.StartSing.WaitOne();
                int key = MainDeviceScene.CurrentDevice.Key;
                ApplicationHelper.Invoke(() =>
                {
                    IocContainer.Resolve<IRenderVisulizerOptionSvc>().OpenPreview(key);
                    // The new pane is turned as the page turns its picture.
                    VideoViewModelService.RotateChanged(ViewModelLocator.GetInstance().VideoViewModel);
                });
            }
            return isOpened;
        }

        /// <summary>
        /// Closes the devices and unloads the SDK.
        /// </summary>
        public void UnInitVideoManager()
        {
            ReleaseAllWorkingResource();
            if (IsHasKeyButton)
            {
                Service.KeyCloseDevice();
                IsHasKeyButton = false;
            }
            Service.UnInitService();
        }

        /// <summary>
        /// Reloads the SDK's device list; 1 means it loaded without a licence.
        /// </summary>
        public int UpdateService()
        {
            return Service.UpdateService();
        }

        /// <summary>
        /// The devices the SDK lists now.
        /// </summary>
        public ObservableCollection<DeviceModel> GetDeviceList()
        {
            return Service.InitDeviceCollection();
        }

        /// <summary>
        /// Sorts the listed devices into main and sub cameras and keeps the current ones where
        /// they are still listed. Runs on the UI thread: the lists are bound.
        /// </summary>
        public void LoadDeviceList(ObservableCollection<DeviceModel> list)
        {
            DeviceModel preMain = MainDeviceScene.CurrentDevice;
            DeviceModel preSub = SubDevice.CurrentDevice;
            MainDeviceScene.DeviceCollection.Clear();
            SubDevice.DeviceCollection.Clear();
            if (list != null)
            {
                foreach (DeviceModel device in list)
                {
                    if (device.DeviceType == DeviceTypeEnum.Sub)
                        SubDevice.DeviceCollection.Add(device);
                    else
                        MainDeviceScene.DeviceCollection.Add(device);
                }
            }
            MainDeviceScene.CurrentDevice = FindSameDevice(MainDeviceScene.DeviceCollection, preMain) ?? MainDeviceScene.DeviceCollection.FirstOrDefault() ?? new DeviceModel();
            SubDevice.CurrentDevice = FindSameDevice(SubDevice.DeviceCollection, preSub) ?? SubDevice.DeviceCollection.FirstOrDefault() ?? new DeviceModel();
            IsMainCameraEnable = MainDeviceScene.DeviceCollection.Count > 0;
            RaisePropertyChanged("IsHaveSubCamera");
            LogHelper.LogInfo("Devices: main " + MainDeviceScene.DeviceCollection.Count + ", sub " + SubDevice.DeviceCollection.Count);
            EventAggregator<ResetUIByDevChangedEventArg>.Instance.Publish(this, new ResetUIByDevChangedEventArg { IsShowDevice = list != null && list.Count > 0 });
        }

        private static DeviceModel FindSameDevice(ObservableCollection<DeviceModel> collection, DeviceModel device)
        {
            if (device == null || string.IsNullOrEmpty(device.VID))
                return null;
            return collection.FirstOrDefault(o => o.VID == device.VID && o.PID == device.PID && o.DeviceName == device.DeviceName);
        }

        /// <summary>
        /// Marks the main cameras as available.
        /// </summary>
        public void SetMainDeviceEnable()
        {
            IsMainCameraEnable = true;
        }

        /// <summary>
        /// Closes the main and the sub camera.
        /// </summary>
        public void ReleaseAllWorkingResource()
        {
            MainDeviceScene.ReleaseWorkingResource();
            SubDevice.ReleaseWorkingResource();
        }

        /// <summary>
        /// Ties the frame callbacks of the main and sub camera to their drawing.
        /// </summary>
        private void InitFrameHandle()
        {
            MainDeviceScene._mainHandle = new FrameReceivedHandle(MainDeviceScene.OnMainCameraFrameReceived);
            SubDevice._mainHandle = new FrameReceivedHandle(SubDevice.OnSubCameraFrameReceived);
        }

        /// <summary>
        /// Drops the frame callbacks and frees the frame buffers of the main and sub camera.
        /// </summary>
        public void UnInitFrameHandle()
        {
            MainDeviceScene._mainHandle = null;
            SubDevice._mainHandle = null;
            MainDeviceScene.Dispose();
            SubDevice.Dispose();
        }

        /// <summary>
        /// Closes the devices and unloads the SDK before the session locks or the system sleeps.
        /// </summary>
        public void UinitForPowerChanged()
        {
            ReleaseAllWorkingResource();
            Service.UnInitService();
        }

        /// <summary>
        /// Loads the SDK again and opens the main camera with this PID and VID (the first one when
        /// it is gone).
        /// </summary>
        public void ReOpenDeviceById(string pid, string vid)
        {
            int result = Service.InitService();
            IsLicense = result != (int)CaptureInitResultEnum.FAILURE;
            ObservableCollection<DeviceModel> list = GetDeviceList();
            ApplicationHelper.Invoke(() =>
            {
                LoadDeviceList(list);
                DeviceModel device = MainDeviceScene.DeviceCollection.FirstOrDefault(o => o.PID == pid && o.VID == vid);
                if (device != null)
                    MainDeviceScene.CurrentDevice = device;
            });
            InitFrameHandle();
            OpenMainCamera();
            ApplicationHelper.Invoke(() =>
                EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg { CurDeviceModel = MainDeviceScene.CurrentDevice }));
        }

        #endregion Start and stop

        #region Device changes and key button

        /// <summary>
        /// Listens for devices being plugged in or removed.
        /// </summary>
        public void RegisterDeviceChanged()
        {
            deviceChangedHandle = new DeviceChangedHandle(DeviceChanged);
            Service.RegisterDeviceChanged(deviceChangedHandle);
        }

        /// <summary>
        /// A device was plugged in or removed: the list is read again and the main camera opened
        /// again (the visualizer's list in its list mode).
        /// </summary>
        private void DeviceChanged(int changeType, IntPtr deviceName)
        {
            string name = deviceName == IntPtr.Zero ? string.Empty : Marshal.PtrToStringAnsi(deviceName);
            LogHelper.LogInfo("Device changed " + changeType + ":" + name);
            if (App.IsClosing || CommoMainViewModelService.SoftClosing)
                return;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    DeviceOpManager.isUpdateVideoManager = true;
                    if (DeviceOpManager.DeviceListModel == DeviceListModelEnum.ListModel)
                    {
                        DeviceListOps.Instance.Reset(this);
                        DeviceOpManager.isUpdateVideoManager = false;
                        EventAggregator<ReSetDevicesEventArg>.Instance.Publish(this, new ReSetDevicesEventArg
                        {
                            IsVideoShowing = true,
                            Devices = DeviceListOps.Instance.DeviceList.ToList()
                        });
                        return;
                    }
                    ReleaseAllWorkingResource();
                    int result = UpdateService();
                    IsLicense = result != (int)CaptureInitResultEnum.FAILURE;
                    ObservableCollection<DeviceModel> list = GetDeviceList();
                    ApplicationHelper.Invoke(() => LoadDeviceList(list));
                    DeviceOpManager.isUpdateVideoManager = false;
                    bool isOpened = OpenMainCamera();
                    ApplicationHelper.Invoke(() =>
                    {
                        if (!isOpened)
                            EventAggregator<VideoShowChangedArg>.Instance.Publish(this, new VideoShowChangedArg { IsShow = false });
                        EventAggregator<VideoLecenseChangedArg>.Instance.Publish(this, new VideoLecenseChangedArg { IsLencense = IsLicense });
                        EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Publish(this, new VideoCuerrentDeviceChangedEventArg { CurDeviceModel = MainDeviceScene.CurrentDevice });
                    });
                }
                catch (Exception ex)
                {
                    DeviceOpManager.isUpdateVideoManager = false;
                    LogHelper.LogError(ex);
                }
            });
        }

        /// <summary>
        /// Opens the key button device and listens for its key; a key captures like the capture
        /// hot key unless the main camera asked for the key itself.
        /// </summary>
        public void RegisterKeyRecept()
        {
            IsHasKeyButton = Service.KeyOpenDevice() == 0;
            if (IsHasKeyButton)
            {
                keyReceptHandler = new KeyReceptHandler(KeyRecept);
                Service.KeyRegCallBackKeyRecept(keyReceptHandler);
            }
            EventAggregator<VideoKeyButtonDeviceChangeEventArgs>.Instance.Publish(this, new VideoKeyButtonDeviceChangeEventArgs { IsHaveKeyButton = IsHasKeyButton });
        }

        private void KeyRecept(int keyValue)
        {
            LogHelper.LogInfo("Key button:" + keyValue);
            ApplicationHelper.BeginInvoke(() =>
            {
                if (MainDeviceScene._keyReceptAction != null)
                    MainDeviceScene._keyReceptAction(keyValue);
                else
                    MainViewModelService.KeyCapture();
            });
        }

        #endregion Device changes and key button

        #region Sub camera switch

        /// <summary>
        /// Follows the sub camera switch (ToolBarParameter.IsOpenSubCamera) of the page shown:
        /// the sub camera is opened when the page has it on.
        /// </summary>
        private void WatchSubCameraSwitch(ToolBarParameterModel toolBarParameter)
        {
            if (subCameraSwitch != null)
                subCameraSwitch.PropertyChanged -= SubCameraSwitchChanged;
            subCameraSwitch = toolBarParameter;
            subCameraSwitch.PropertyChanged += SubCameraSwitchChanged;
            if (subCameraSwitch.IsOpenSubCamera)
                Task.Factory.StartNew(OpenSubCamera);
        }

        /// <summary>
        /// Turning the switch opens or closes the sub camera.
        /// </summary>
        private void SubCameraSwitchChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsOpenSubCamera")
                return;
            bool isOpen = subCameraSwitch.IsOpenSubCamera;
            Task.Factory.StartNew(() =>
            {
                if (isOpen)
                    OpenSubCamera();
                else
                    SubDevice.CloseSubCamera(false);
            });
        }

        /// <summary>
        /// Opens the current sub camera (the first one when it is not listed) with its
        /// resolutions, unless it is open.
        /// </summary>
        private void OpenSubCamera()
        {
            if (SubDevice.IsDeviceOpened || SubDevice.DeviceCollection.Count == 0)
                return;
            DeviceModel device = SubDevice.DeviceCollection.Contains(SubDevice.CurrentDevice) ? SubDevice.CurrentDevice : SubDevice.DeviceCollection[0];
            LogHelper.LogInfo("Open sub camera " + device.DeviceName + ":" + SubDevice.SwitchSubCamera(device));
        }

        #endregion Sub camera switch

        #region Capture

        /// <summary>
        /// Takes a picture of the main camera into srcPath.
        /// </summary>
        public bool Capture(string srcPath)
        {
            return Service.Capture(MainDeviceScene.CurrentDevice, srcPath);
        }

        /// <summary>
        /// Takes a picture of device into srcPath; a file already there (an AI capture) is kept.
        /// </summary>
        public bool CaptureM(string srcPath, DeviceModel device)
        {
            IsInCapture = true;
            try
            {
                return Service.CaptureM(device, srcPath);
            }
            finally
            {
                IsInCapture = false;
            }
        }

        /// <summary>
        /// Takes a picture of device (the main camera when null) into path.
        /// </summary>
        public bool GetCapturePicture(string path, DeviceModel device)
        {
            return Service.Capture(device ?? MainDeviceScene.CurrentDevice, path);
        }

        /// <summary>
        /// Takes a picture of the sub camera into path, when it is open.
        /// </summary>
        public bool SubCamCapture(string path)
        {
            if (!SubDevice.IsDeviceOpened)
            {
                LogHelper.LogInfo("sub camera is not opened, no capture");
                return false;
            }
            return Service.Capture(SubDevice.CurrentDevice, path);
        }

        /// <summary>
        /// Starts the main camera's timed (type 1) or automatic (type 0) capture; fun hears each
        /// tick.
        /// </summary>
        public bool StartAutoCaptureTiming(int type, int totalValue, AutoCaptureTimingFun fun, bool detection = false)
        {
            autoCaptureHandler = new AutoCaptureHandler((curValue, total) => fun(curValue, total));
            return Service.StartAutoCaptureTiming(MainDeviceScene.CurrentDevice, type, totalValue, autoCaptureHandler, detection);
        }

        /// <summary>
        /// Pauses the automatic capture while a capture is processed and resumes it after, for
        /// every timing mode but manual.
        /// </summary>
        public void ChangeCaptureMode(bool isEnable, TimingEnum timingMode)
        {
            if (timingMode == TimingEnum.Manual)
                return;
            Service.PauseAutoCapture(MainDeviceScene.CurrentDevice, isEnable);
        }

        /// <summary>
        /// Sets the main camera's cropping.
        /// </summary>
        public bool SetCroppingStyle(CroppingEnum cropping)
        {
            // Pages hand their cropping over before a camera is open too.
            if (MainDeviceScene.CurrentDevice == null)
                return false;
            return Service.SetCroppingStyle(MainDeviceScene.CurrentDevice.Key, cropping, false);
        }

        /// <summary>
        /// Sets the sub camera's cropping.
        /// </summary>
        public bool SetSubDeviceCroppingStyle(CroppingEnum cropping)
        {
            return Service.SetCroppingStyle(SubDevice.CurrentDevice.Key, cropping, false);
        }

        /// <summary>
        /// Turns the A5 crop of the main camera's frames on (visitor page) or off.
        /// </summary>
        public void SetA5CropType(bool isA5, MainViewModel mainVm)
        {
            MainDeviceScene.IsNeedConvertToA5 = isA5;
            // Leaving the visitor page gives the new page its own cropping back.
            if (!isA5 && mainVm.SelectedNavigation != null && mainVm.SelectedNavigation.NavigationParameter.Cropping != null)
            {
                SetCroppingStyle(mainVm.SelectedNavigation.NavigationParameter.Cropping.CroppingMode);
            }
        }

        /// <summary>
        /// Pauses or resumes the sub camera.
        /// </summary>
        public bool PauseSubDevice(bool bPause)
        {
            return Service.PauseSubDevice(SubDevice.CurrentDevice, bPause);
        }

        /// <summary>
        /// Width of the main camera's resolution.
        /// </summary>
        public int GetCurrentResolutionWidth()
        {
            return MainDeviceScene.CurrentResolution == null ? 0 : MainDeviceScene.CurrentResolution.Width;
        }

        /// <summary>
        /// Height of the main camera's resolution.
        /// </summary>
        public int GetCurrentResolutionHeight()
        {
            return MainDeviceScene.CurrentResolution == null ? 0 : MainDeviceScene.CurrentResolution.Height;
        }

        /// <summary>
        /// Whether the main camera translates the word a finger points at.
        /// </summary>
        public bool IsCanFigTrans()
        {
            return Service.IsCanFigTrans(MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// Switches the light and the laser of the device with this key off.
        /// </summary>
        public void CloseAllLight(int key)
        {
            CamSDKHelper.camSetLightCtrl(key, 0, 0);
        }

        /// <summary>
        /// Opens the camera's own image settings window.
        /// </summary>
        public void ShowVideoSettingWnd()
        {
            CamSDKHelper.camShowImageSettingWindow(MainDeviceScene.CurrentDevice.Key);
        }

        #endregion Capture

        #region Audio

        /// <summary>
        /// Lists the microphones; with isInitRecord the recording library starts first.
        /// </summary>
        public void InitAudio(bool isInitRecord)
        {
            if (isInitRecord)
            {
                VRecordHelper.Instance.Init();
                VRecordHelper.Instance.GetAllMicrophoneName();
            }
            ObservableCollection<AudioDeviceModel> audios = Service.InitAudioDeviceCollection();
            ApplicationHelper.Invoke(() =>
            {
                AudioDeviceCollection = audios;
                if (CurrentAudioDevice == null || !AudioDeviceCollection.Contains(CurrentAudioDevice))
                    CurrentAudioDevice = AudioDeviceCollection.FirstOrDefault();
            });
        }

        #endregion Audio
    }
}
