using System;
using System.Diagnostics;
using System.Threading;
using SoltaRix.EventHandlers;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Services.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services
{
    /// <summary>
    /// Background update checker: while the program runs, asks the update service every few
    /// hours and, when it offers a newer version, tells the header bar (AutoUpdateEventArg), which
    /// then offers the update (the dialog at start is opened by MainViewModelService's check).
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
                try
                {
                    UpdateVersionModel offer = UpdateSoftwareService.GetNewVersion();
                    if (offer != null)
                    {
                        EventAggregator<AutoUpdateEventArg>.Instance.Publish(this, new AutoUpdateEventArg
                        {
                            updateInfo = new UpdateInfo
                            {
                                MainAppName = App.SoftwareModel.Soft_Name,
                                LanguageKey = LanguageHelper.CurrentLanguage,
                                CurVersion = UpdateSoftwareService.CurrentVersion.ToString(),
                                NewVersion = offer.versionName,
                                CheckUpdateBaseUrl = LastSettingHelper.ReadValue<string>("Key_UpdateCheckUrl"),
                                ProcessName = Process.GetCurrentProcess().ProcessName
                            },
                            UpdateDesc = offer.desc
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                Thread.Sleep(CheckInterval);
            }
        }
    }
}
