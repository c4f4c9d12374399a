using System;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using SoltaRix.ViewModels;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services
{
    /// <summary>
    /// Background update checker: while the program runs, asks the update service again every
    /// few hours (the check at start is made by MainViewModelService).
    /// </summary>
    public class CheckUpdateSvc
    {
        #region Fields
        private static readonly CheckUpdateSvc instance = new CheckUpdateSvc();
        /// <summary>
        /// Time between two checks.
        /// </summary>
        private static readonly TimeSpan CheckInterval = TimeSpan.FromHours(4);
        private Thread thread;
        #endregion

        public static CheckUpdateSvc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Starts the checking thread once; later calls do nothing.
        /// </summary>
        public void Start()
        {
            lock (this)
            {
                if (thread != null)
                    return;
                thread = new Thread(Run) { IsBackground = true, Name = "CheckUpdateSvc" };
                thread.Start();
            }
        }

        private void Run()
        {
            while (true)
            {
                Thread.Sleep(CheckInterval);
                try
                {
                    IntPtr owner = IntPtr.Zero;
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (ViewModelLocator.MainViewInstance != null)
                            owner = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;
                    }));
                    IocContainer.Resolve<IUpdateSoftware>().CheckAutoUpdate(owner, true);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }
    }
}
