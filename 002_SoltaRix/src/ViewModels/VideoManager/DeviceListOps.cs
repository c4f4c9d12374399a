/*
 * Keeps the application-wide list of camera wrappers (MainDevice) in step with the devices that
 * the video manager reports, and opens the one chosen for preview. Init, Reset, ReloadSDK and
 * DeviceStateChanged each rebuild DeviceList from videoManager.GetDeviceList(), and most of them
 * do it through SetDeviceList, which may ask the user to log in before opening the chosen camera.
 * Shared state (DeviceList, CurSelectedDevice, isLogin, IsResetDevice) lives on the single
 * Instance. It is touched from the UI thread and from a background thread started by
 * DeviceStateChanged, which is why dialogs and list rebuilds are sent through the application
 * Dispatcher. WriteLastsetting stores credentials, MAC and resolution, and GetOpenIndex and
 * SetDeviceList read them back on the next start.
 */
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers.Record;
using SoltaRix.Models;
using SoltaRix.Models.Visualizer;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using SoltaRix.VisualizerTool.Views;
using SoltaRix.Views.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;

namespace SoltaRix.ViewModels.VideoManager
{
    public class DeviceListOps
    {
        #region public variables

        /// <summary>
        /// One wrapper per device from the last rebuild, in the same order as the source list. It
        /// is set to null by UnloadSDK, UnInit and DeviceStateChanged, so callers check it for
        /// null.
        /// </summary>
        public ObservableCollection<MainDevice> DeviceList { get; set; }

        /// <summary>
        /// The wrapper whose camera was opened by the last successful rebuild. When a rebuild finds
        /// no devices, it holds an unattached MainDevice(0) rather than null.
        /// </summary>
        public MainDevice CurSelectedDevice { get; set; }

        #endregion

        #region static variables

        /// <summary>
        /// Created eagerly by the static initializer, so every caller of Instance shares this one
        /// object and its device list.
        /// </summary>
        static DeviceListOps instance = new DeviceListOps();
        public static DeviceListOps Instance
        {
            get {return instance; }
        }

        /// <summary>
        /// Calls PauseDevice(true) on every wrapper in the shared instance's list and does nothing
        /// when the list is null; PauseAllDevs(true) has the same effect.
        /// </summary>
        public void ReStartDevices()
        {
            if (DeviceListOps.Instance.DeviceList != null)
            {
                foreach (var dev in DeviceListOps.Instance.DeviceList)
                {
                    dev.PauseDevice(true);
                }
            }
        }

        /// <summary>
        /// clear data of main device
        /// </summary>
        /// <param name="videoManager"></param>
        public void ClearMainData(VideoManagerViewModel videoManager)
        {
            // Resources are released only when the main scene exists and still holds devices, so
            // calling this again on an emptied scene does nothing. Any exception is logged and
            // swallowed.
            try
            {
                //and clear videomanager device to release sdk memory resource (include pre buffer)
                if (videoManager.MainDeviceScene != null && videoManager.MainDeviceScene.DeviceCollection.Count > 0)
                {
                    videoManager.ReleaseAllWorkingResource();

                    videoManager.UnInitFrameHandle();
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError("ClearMainData:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// show login dialog
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool ShowLoginDialog(DeviceModel dev)
        {
            // With the saved value false, only the fixed default credential pair is tried; any
            // other case shows the reminder tip and reports failure. With it true, the full login
            // window is shown.
            bool isNoAutoConnectWifi = LastSettingHelper.ReadValue<bool>("lastsetting", "Key_IsCloseAutoWiFiConnection:" + bool.TrueString);
            if (!isNoAutoConnectWifi)
            {
                // Authentication is tried silently only when the device still carries the default
                // credential pair; a failed check falls through to the reminder tip below.
                if (dev.UserName == "admin" && dev.Password == "9999")
                {
                    if (ViewModelLocator.GetInstance().IVideoManagerService.CheckNetDevAuthentication(dev.Key, dev.UserName, dev.Password))
                        return true;
                }

                // The reminder view is modal and its result is ignored; this path always returns
                // false, so the caller does not open the camera.
                FindedDeviceViewModel viewModel = new FindedDeviceViewModel();
                viewModel.IsShowRemind = false;
                RemindTipView view = new RemindTipView();
                view.DataContext = viewModel;
                view.ShowDialog();
                return false;
            }
            else
            {
                LoginWindow window = new LoginWindow();
                LoginViewModel viewModel = new LoginViewModel(null, true, dev.Key, dev.DeviceName, dev.MacAddess);
                window.DataContext = viewModel;
                // ShowDialog blocks until the window closes. A true result copies the entered
                // credentials onto the device model, where WriteLastsetting can later save them.
                bool hasResult = window.ShowDialog().Value;

                if (hasResult)
                {
                    dev.UserName = viewModel.UserName;
                    dev.Password = viewModel.Password;
                }
                return hasResult;
            }
        }

        /// <summary>
        /// Result of the last login attempt in SetDeviceList. It starts each rebuild as true, so
        /// devices that need no dialog count as logged in, and WriteLastsetting uses it to decide
        /// whether credentials are saved.
        /// </summary>
        bool isLogin { get; set; }
        /// <summary>
        /// set the device list in visualizer
        /// </summary>
        /// <param name="list"></param>
        public bool SetDeviceList(VideoManagerViewModel videoManager, ObservableCollection<DeviceModel> list,int openDevKey, bool isSwitchmode, bool isSpecial)
        {
            // Stays false unless the device whose Key equals openDevKey is found and opened, so an
            // empty list or a key that no device has returns false.
            bool ret = false;
            try
            {
                isLogin = true;
                // A new collection replaces the old one, so wrappers from an earlier rebuild are
                // not reused here.
                DeviceList = new ObservableCollection<MainDevice>();
                if (list != null)
                {
                    foreach (DeviceModel device in list)
                    {
                        LanleVel.Log.LogHelper.LogInfo("DevName:" + device.DeviceName + ",DevType:" + device.DeviceType.ToString());
                        int yuv = 0;
                        MainDevice dev;
                        //获取黑白的摄像头 得到设置的值
                        if (App.DevieStateEnum == DevieStateEnum.USB)
                        {
                            // In USB mode every wrapper gets format 0. Otherwise the SDK's YUV
                            // format is shifted by one, e.g. a reported yuv of 0 gives
                            // MainDevice(1) and 2 gives MainDevice(3).
                            dev = new MainDevice(0);
                        }
                        else
                        {
                            CamSDKHelper.camGetDevYuvFormat(device.Key, ref yuv);
                            dev = new MainDevice(yuv + 1);
                        }
                        // Every wrapper is bound to its own frame callback, whether or not its
                        // camera is opened; ClearDevices and UnInit detach it again.
                        dev._mainHandle2 = new FrameReceivedHandle(dev.OnCameraFrameReceived);
                        dev.CurrentDevice = device;
                        if (device.Key == openDevKey)
                        {
                            // A login prompt is shown only when the state is not the enum's zero
                            // value and no mode switch is underway. Invoke runs the modal dialog
                            // on the UI thread and waits, so isLogin is set before the open below.
                            if (App.DevieStateEnum != 0 && !isSwitchmode)
                            {
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    isLogin = ShowLoginDialog(device);
                                }));
                            }

                            // Saved preview size from WriteLastsetting. It is used unless
                            // isSpecial forces 1920x1080.
                            int preWidth = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                            int preHeight = LastSettingHelper.ReadValue<int>("Key_PreHeight");

                            if (isLogin)
                            {
                                if (isSpecial)
                                    ret = dev.OpenCamera(1920, 1080, 0);
                                else
                                    ret = dev.OpenCamera(preWidth, preHeight, 0);
                            }
                            else
                            {
                                // A refused login leaves ret false and the camera closed, and
                                // CurSelectedDevice keeps its earlier value.
                                ret = isLogin;
                            }
                            //设置摄像头扫描
                            if (!AerialModel.IsDisableAerial && !dev.IsDeviceScale && App.DevieStateEnum == DevieStateEnum.USB)
                            {
                                dev.IsOpenRGBDraw = true;
                            }
                            else
                            {
                                dev.IsOpenRGBDraw = false;
                            }

                            if (isLogin)
                            {
                                CurSelectedDevice = dev;
                            }
                        }
                        // Every device is added to the list, including those not opened, so the
                        // list mirrors the source list one to one.
                        DeviceList.Add(dev);
                    }
                }
                if (DeviceList.Count > 0)
                {
                    videoManager.SetMainDeviceEnable();
                }
                else
                {
                    // With no devices a detached placeholder is selected, so later reads of
                    // CurSelectedDevice do not meet null.
                    CurSelectedDevice = new MainDevice(0);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop is logged and reported as false; devices added before
                // the failure stay in DeviceList.
                LanleVel.Log.LogHelper.LogError("SetDeviceList error:" + ex.Message + "\r\n" + ex.StackTrace);
                ret = false;
            }

            return ret;
        }

        public void CopyDataByDevice(ref CopyFrameModel frameModel, int devKey)
        {
            MainDevice currentDevice;
            if (DeviceList != null && DeviceList.Count>0)
            {
                // The first wrapper whose device Key matches is used. If none matches or the list
                // is empty, frameModel is returned unchanged.
                currentDevice = DeviceList.FirstOrDefault( o=>o.CurrentDevice.Key == devKey);
                if (currentDevice == null) return;
                currentDevice.CopyOneRGBFrame(ref frameModel);
            }
        }

        /// <summary>
        /// init data before recive sdk event
        /// </summary>
        public void Init(VideoManagerViewModel videoManager)
        {
            // The old main-scene resources are released before the new list is built. The stored
            // MAC selects the value passed as openDevKey, and no mode switch or 1080p override is
            // requested.
            ClearMainData(videoManager);
            ObservableCollection<DeviceModel> list = videoManager.GetDeviceList();
            int index = GetOpenIndex(list);

            SetDeviceList(videoManager, list, index, false, false);
        }

        public void WriteLastsetting()
        {
            if (CurSelectedDevice != null)
            {
                // Credentials and MAC are written only after a successful login. The resolution is
                // saved even after a refused login and is read back by SetDeviceList and Reset.
                if (isLogin)
                {
                    DeviceModel dev = CurSelectedDevice.CurrentDevice;
                    LastSettingHelper.WriteValue("Key_PreUserName", dev.UserName);
                    LastSettingHelper.WriteValue("Key_PreUserPassword", dev.Password);
                    LastSettingHelper.WriteValue("Key_PreMacAddress", dev.MacAddess);
                }
                LastSettingHelper.WriteValue("Key_PreWidth", CurSelectedDevice.CurrentResolution.Width);
                LastSettingHelper.WriteValue("Key_PreHeight", CurSelectedDevice.CurrentResolution.Height);
            }
        }

        /// <summary>
        /// Get index of network link
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        int GetOpenIndex(ObservableCollection<DeviceModel> list)
        {
            // Returns the list position of the device whose MAC was saved last time. It returns 0
            // when the state is the enum's zero value or no MAC matches. With a non-zero state, a
            // null list makes FirstOrDefault throw.
            int index = 0;
            if (App.DevieStateEnum != 0)
            {
                string premacaddress = LastSettingHelper.ReadValue<string>("Key_PreMacAddress");
                DeviceModel dev = list.FirstOrDefault(o => o.MacAddess == premacaddress);
                if (dev != null)
                {
                    index = list.IndexOf(dev);
                }
            }
            return index;
        }

        /// <summary>
        /// set handwrite enable
        /// </summary>
        public void SetHandWrite(bool isOpen)
        {
            // Sends the same enable flag to every wrapper; a null list is skipped.
            if (DeviceList == null) return;
            foreach (MainDevice dev in DeviceList)
            {
                dev.SetHandWrite(isOpen);
            }
        }

        /// <summary>
        /// Clear all device data for main and sub device
        /// </summary>
        /// <param name="videoManager"></param>
        public void ClearDevices(VideoManagerViewModel videoManager)
        {
            if (DeviceList != null)
            {
                foreach (MainDevice dev in DeviceList)
                {
                    // Each wrapper's resources are released and its frame callback detached before
                    // the list is emptied. The collection object itself is kept for reuse.
                    dev.ReleaseWorkingResource();
                    dev._mainHandle2 -= new FrameReceivedHandle(dev.OnCameraFrameReceived);
                }
                DeviceList.Clear();
            }
        }

        /// <summary>
        /// pause all devices in visualizer
        /// </summary>
        /// <param name="isResume"></param>
        public void PauseAllDevs(bool isResume)
        {
            // Returns only when the list is null; an empty list just skips the loop.
            if (DeviceList == null || DeviceList.Count < 0) return;
            foreach (MainDevice dev in DeviceList)
            {
                dev.PauseDevice(isResume);
            }
        }
        /// <summary>
        /// SetRGBDrawStatus
        /// </summary>
        /// <param name="key"></param>
        /// <param name="isOpen"></param>
        public void SetRGBDrawStatus(int key, bool isOpen)
        {
            // Only wrappers with the given device Key are changed. Opening takes effect in USB
            // mode only; any other state closes RGB drawing even when isOpen is true.
            if (DeviceList != null && DeviceList.Count > 0)
            {
                foreach (MainDevice dev in DeviceList)
                {
                    if (dev.CurrentDevice != null)
                    {
                        if (dev.CurrentDevice.Key == key)
                        {
                            if (isOpen && App.DevieStateEnum == DevieStateEnum.USB)
                            {
                                dev.IsOpenRGBDraw = true;
                            }
                            else
                            {
                                dev.IsOpenRGBDraw = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// SetDispatcherProperty
        /// </summary>
        /// <param name="dispatcherPriority"></param>
        public void SetDispatcherProperty(DispatcherPriority dispatcherPriority)
        {
            // Wrappers with no attached device model are skipped.
            if (DeviceList != null && DeviceList.Count > 0)
            {
                foreach (MainDevice dev in DeviceList)
                {
                    if (dev.CurrentDevice != null)
                    {
                        dev.SetDispatcherProerty(dispatcherPriority);
                    }
                }
            }
        }

        /// <summary>
        /// Resert device model
        /// </summary>
        /// <param name="videoManager"></param>
        public void Reset(VideoManagerViewModel videoManager)
        {
            // The service update result is kept for the license decision below. In Reset, unlike
            // SetDeviceList, the device with Key 0 is opened, no login is asked for, and the 1080p
            // override is never used.
            int result = videoManager.UpdateService();
            ObservableCollection<DeviceModel> list = videoManager.GetDeviceList();
            DeviceList = new ObservableCollection<MainDevice>();
            // Refreshes the recording helper's microphone names along with the device reset.
            VRecordHelper.Instance.GetAllMicrophoneName();
            if (list != null)
            {
                foreach (DeviceModel device in list)
                {
                    int yuv = 0;
                    MainDevice dev;
                    //获取黑白的摄像头 得到设置的值
                    if (App.DevieStateEnum == DevieStateEnum.USB)
                    {
                        dev = new MainDevice(0);
                    }
                    else
                    {
                        CamSDKHelper.camGetDevYuvFormat(device.Key, ref yuv);
                        dev = new MainDevice(yuv + 1);
                    }
                    dev._mainHandle2 = new FrameReceivedHandle(dev.OnCameraFrameReceived);
                    dev.CurrentDevice = device;
                    if (device.Key == 0)
                    {
                        LanleVel.Log.LogHelper.LogInfo("Reset to open device");
                        //处理多摄2.0会连续开2次摄像头的问题
                        if (device.VID.ToLower() == "2e5a" && device.PID.ToLower() == "0c1c") Thread.Sleep(2000);
                        int preWidth = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                        int preHeight = LastSettingHelper.ReadValue<int>("Key_PreHeight");


                        dev.OpenCamera(preWidth, preHeight, 0);
                        CurSelectedDevice = dev;
                    }
                    DeviceList.Add(dev);
                }
            }
            // The license event is published only when at least one device exists. AP and STA
            // states are always licensed; any other state is licensed unless the update returned
            // 1. For example, USB with result 1 publishes IsLencense false and USB with result 0
            // publishes true.
            if (DeviceList.Count > 0)
            {
                bool isLence = false;
                if (App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA)
                {
                    isLence = true;
                }
                else
                {
                    if (result == 1) //怀疑backCamera_Dynamic_PTZ.bin版本有议题，导致返回1，作特殊处理
                    {
                        isLence = false;
                    }
                    else
                    {
                        isLence = true;
                    }
                }
                LanleVel.Log.LogHelper.LogInfo("Reset device the lencese is " + isLence.ToString());
                EventAggregator<VideoLecenseChangedArg>.Instance.Publish(null, new VideoLecenseChangedArg()
                {
                    IsLencense = isLence
                });
            }
        }

        /// <summary>
        /// set all model to null while switch mode
        /// </summary>
        public void UnloadSDK(VideoManagerViewModel videoManager)
        {
            // The video manager is shut down first, then the wrappers are dropped without
            // per-device release; DeviceList ends null until a rebuild.
            videoManager.UnInitVideoManager();
            if (DeviceList != null)
            {
                DeviceList.Clear();
            }
            DeviceList = null;
        }

        /// <summary>
        /// switch network driver
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public void ReloadSDK(VideoManagerViewModel videoManager, int state, Action action)
        {
            // Image-type registration and the discovery type are set on the calling thread.
            // Service init and the list rebuild then run synchronously on the UI thread, and
            // action runs only after that returns.
            DeviceOpManager.RegisterDarwImageType();
            CamSDKHelper.camSetDiscoverType(state);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                ViewModelLocator.GetInstance().IVideoManagerService.InitService();

                ObservableCollection<DeviceModel> list = videoManager.GetDeviceList();
                int index = GetOpenIndex(list);

                SetDeviceList(videoManager, list, index, false, false);
            }));
            action.Invoke();
        }

        /// <summary>
        /// Set while a rebuild runs in DeviceStateChanged or UnInit; while it is true,
        /// DeviceStateChanged returns at once.
        /// </summary>
        public bool IsResetDevice { get; set; }
        /// <summary>
        /// On state changed in network
        /// </summary>
        /// <param name="videoManager"></param>
        public void DeviceStateChanged(VideoManagerViewModel videoManager, string macAdress, int state, DevieStateEnum devieState, bool isSepcail)
        {
            // Calls during a running reset or a video manager update are dropped, not queued.
            // Drawing stops and a hide-video event is sent before the background work starts.
            if (IsResetDevice) return;
            if (DeviceOpManager.isUpdateVideoManager) return; //因操作videomanger model,导致UI卡死问题。
            DeviceOpManager.IsDrawing = false;
            EventAggregator<DeviceStateChangedEventArg>.Instance.Publish(null, new DeviceStateChangedEventArg()
            {
                IsVideoShow = false,
                DevieState = devieState
            });
            // Teardown and SDK reinit run on a new thread. IsResetDevice is raised inside that
            // thread and lowered only in the UI callback below, so it covers the whole reset.
            Thread th = new Thread(new ThreadStart(delegate
            {
                IsResetDevice = true;
                if (DeviceList != null)
                {
                    foreach (MainDevice dev in DeviceList)
                    {
                        //关闭当前设备
                        if (dev._lastDevice != null)
                        {
                            // Only wrappers that have a previous device are closed before the
                            // video manager is shut down.
                            dev.CloseCamera();
                        }
                    }
                }
                videoManager.UnInitVideoManager();
                if (DeviceList != null)
                {
                    //释放Trigger资源.
                    for (int i = 0; i < DeviceList.Count; i++)
                    {
                        // Removing at i and then decrementing keeps i at 0, so each wrapper is
                        // taken from the front, removed and disposed until the list is empty.
                        if (i > DeviceList.Count - 1) continue;
                        MainDevice dev = DeviceList[i];
                        DeviceList.RemoveAt(i);
                        i--;
                        dev.Dispose();
                        dev = null;
                    }
                    DeviceList.Clear();
                }

                // The list stays null until the UI callback rebuilds it, so other members must
                // allow for null during this gap.
                DeviceList = null;
                //重载SDK;
                {
                    DeviceOpManager.RegisterDarwImageType();
                    CamSDKHelper.camSetDiscoverType(state);
                    // The init result is kept for the license decision published after the
                    // rebuild.
                    int res = ViewModelLocator.GetInstance().IVideoManagerService.InitService();
                    ObservableCollection<DeviceModel> list = videoManager.GetDeviceList();

                    // BeginInvoke queues the rebuild on the UI thread without waiting, so the
                    // worker thread ends right after queuing it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        int index = 0;
                        // The device with the matching non-empty MAC supplies its Key as
                        // openDevKey; with no match Key 0 is requested.
                        var device = list.FirstOrDefault(o => !string.IsNullOrEmpty(o.MacAddess) && o.MacAddess == macAdress);
                        if (device != null)
                        {
                            index = device.Key;
                        }
                        // The video is shown only when SetDeviceList opened the requested camera;
                        // a refused login or a failed open keeps it hidden.
                        if (SetDeviceList(videoManager, list, index, false, isSepcail))
                        {
                            EventAggregator<DeviceStateChangedEventArg>.Instance.Publish(null, new DeviceStateChangedEventArg()
                            {
                                IsVideoShow = true,
                                DevieState = devieState
                            });
                        }
                        else
                        {
                            EventAggregator<DeviceStateChangedEventArg>.Instance.Publish(null, new DeviceStateChangedEventArg()
                            {
                                IsVideoShow = false,
                                DevieState = devieState
                            });

                        }
                        // The reset flag and drawing are restored whatever the open result, so
                        // later state changes are handled again.
                        IsResetDevice = false;
                        DeviceOpManager.IsDrawing = true;
                        //设置授权
                        bool isLence = false;
                        // Same license rule as Reset, but it uses the state passed in and not
                        // App.DevieStateEnum: AP or STA always true, otherwise false only when
                        // init returned 1.
                        if (devieState == DevieStateEnum.AP || devieState == DevieStateEnum.STA)
                        {
                            isLence = true;
                        }
                        else
                        {
                            if (res == 1) //怀疑backCamera_Dynamic_PTZ.bin版本有议题，导致返回1，作特殊处理
                            {
                                isLence = false;
                            }
                            else
                            {
                                isLence = true;
                            }
                        }
                        // The raw init result is logged, not the derived license flag.
                        LanleVel.Log.LogHelper.LogInfo("The lecense:" + (res).ToString());
                        EventAggregator<VideoLecenseChangedArg>.Instance.Publish(null, new VideoLecenseChangedArg()
                        {
                            IsLencense = isLence
                        });
                    }), new object[0]);
                }
            }));
            th.Start();
        }

        /// <summary>
        /// unload
        /// </summary>
        /// <param name="videoManager"></param>
        public void UnInit(VideoManagerViewModel videoManager)
        {
            try
            {
                // Raising the flag blocks DeviceStateChanged while wrappers are released and the
                // scenes are rebound.
                IsResetDevice = true;
                if (DeviceList != null)
                {
                    foreach (MainDevice dev in DeviceList)
                    {
                        dev.ReleaseWorkingResource();
                        dev._mainHandle2 -= new FrameReceivedHandle(dev.OnCameraFrameReceived);
                    }
                }
                if (DeviceList != null)
                {
                    DeviceList.Clear();
                }
                DeviceList = null;
                // The main and sub scenes get empty device models and fresh frame callbacks, so
                // they are detached from the released devices.
                videoManager.MainDeviceScene.CurrentDevice = new DeviceModel();
                videoManager.SubDevice.CurrentDevice = new DeviceModel();

                videoManager.MainDeviceScene._mainHandle = new FrameReceivedHandle(videoManager.MainDeviceScene.OnMainCameraFrameReceived);
                videoManager.SubDevice._mainHandle = new FrameReceivedHandle(videoManager.SubDevice.OnSubCameraFrameReceived);

                // The device collection is fetched on the calling thread, and only the list load
                // runs on the UI thread, synchronously through Invoke.
                ObservableCollection<DeviceModel> list = ViewModelLocator.GetInstance().IVideoManagerService.InitDeviceCollection();

                //此方法中包含加载列表数据，多摄切换时， 数据被释放了，重新再加载列表
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    videoManager.LoadDeviceList(list);
                }));
                // The flag is lowered only on success; the catch only logs.
                IsResetDevice = false;
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError("UnInit error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Does nothing when the main scene has no devices. Otherwise it selects the first device
        /// in the collection and opens it with zero size arguments.
        /// </summary>
        public void ReSetPreDevices(VideoManagerViewModel videoManager)
        {
            //如果list中没有了主摄像头;设置预览面板。
            if (videoManager.MainDeviceScene.DeviceCollection.Count > 0)
            {
                videoManager.MainDeviceScene.CurrentDevice = videoManager.MainDeviceScene.DeviceCollection[0];
                videoManager.SetMainDeviceEnable();
                videoManager.MainDeviceScene.OpenCamera(0, 0, 0);
            }
        }
        #endregion
    }
}
