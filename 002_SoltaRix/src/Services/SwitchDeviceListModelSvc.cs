using System;
using System.Threading;
using System.Windows;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;

namespace SoltaRix.Services
{
    /// <summary>
    /// Switches the cameras between the normal model (one main device scene) and the list model
    /// of the visualizer (every device in DeviceListOps) on a worker thread, so the UI does not
    /// wait for the devices to close and open. Only the newest request is carried out.
    /// </summary>
    public class SwitchDeviceListModelSvc
    {
        #region Fields
        private static readonly SwitchDeviceListModelSvc instance = new SwitchDeviceListModelSvc();
        private readonly AutoResetEvent wakeUpEvent = new AutoResetEvent(false);
        private readonly object requestLock = new object();
        private SwitchDeviceListModel request;
        private Thread thread;
        private volatile bool isSwitching;
        #endregion

        public static SwitchDeviceListModelSvc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True while a switch closes and opens devices.
        /// </summary>
        public bool IsSwitching
        {
            get { return isSwitching; }
        }

        #region Methods
        /// <summary>
        /// Starts the worker thread once; later calls do nothing.
        /// </summary>
        public void Start()
        {
            lock (requestLock)
            {
                if (thread != null && thread.IsAlive)
                    return;
                thread = new Thread(Run) { IsBackground = true, Name = "SwitchDeviceListModelSvc" };
                thread.Start();
            }
        }

        /// <summary>
        /// Asks for a switch; a request not started yet is replaced by this one.
        /// </summary>
        public void WakeUp(SwitchDeviceListModel model)
        {
            lock (requestLock)
            {
                request = model;
            }
            wakeUpEvent.Set();
        }

        /// <summary>
        /// Ends the worker thread after the switch running now, if any.
        /// </summary>
        public void Stop()
        {
            WakeUp(new SwitchDeviceListModel() { IsAbortThread = true });
        }

        private void Run()
        {
            while (true)
            {
                wakeUpEvent.WaitOne();
                SwitchDeviceListModel model;
                lock (requestLock)
                {
                    model = request;
                    request = null;
                }
                if (model == null)
                    continue;
                if (model.IsAbortThread)
                    break;

                isSwitching = true;
                try
                {
                    Switch(model);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    isSwitching = false;
                }
            }
        }

        /// <summary>
        /// ListModel: the main scene releases its device and the device list opens the same
        /// camera. Normal: the device list is released, the scenes get the devices again and
        /// the first main device is opened in one pane.
        /// </summary>
        private static void Switch(SwitchDeviceListModel model)
        {
            VideoManagerViewModel videoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            DeviceListOps ops = DeviceListOps.Instance;
            LogHelper.LogInfo("switch device list model to " + model.ModelEnum);
            if (model.ModelEnum == DeviceListModelEnum.ListModel)
            {
                int openKey = videoManager.MainDeviceScene.CurrentDevice != null ? videoManager.MainDeviceScene.CurrentDevice.Key : 0;
                ops.ClearMainData(videoManager);
                ops.SetDeviceList(videoManager, videoManager.GetDeviceList(), openKey, true, false);
            }
            else
            {
                ops.UnInit(videoManager);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ops.ReSetPreDevices(videoManager);
                    // The visualizer's split reached the video view's panes too: one pane again.
                    IocContainer.Resolve<IRenderVisulizerOptionSvc>().OpenPreview(videoManager.MainDeviceScene.CurrentDevice.Key);
                    VideoViewModelService.RotateChanged(ViewModelLocator.GetInstance().VideoViewModel);
                }));
            }
            // The visualizer builds its panes once the list model has its devices.
            EventAggregator<YNModelChangedEventArg>.Instance.Publish(null, new YNModelChangedEventArg { ModelEnum = model.ModelEnum });
        }
        #endregion
    }
}
