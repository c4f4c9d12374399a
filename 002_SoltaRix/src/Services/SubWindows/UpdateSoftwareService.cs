using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Asks the update server (last setting "Key_UpdateCheckUrl", empty: no check) for the
    /// newest version; its reply is that version as text, such as "6.5.6.0". When it is newer
    /// than this program, the update dialog is shown.
    /// </summary>
    public class UpdateSoftwareService : IUpdateSoftware
    {
        /// <summary>
        /// An automatic check runs only where the configuration opens updates (IsOpenUpdate 1); a
        /// check the user asked for always runs.
        /// </summary>
        public void CheckAutoUpdate(IntPtr ownerHandle, bool isAuto)
        {
            try
            {
                if (isAuto && App.SoftwareModel.IsOpenUpdate != 1)
                    return;
                string url = LastSettingHelper.ReadValue<string>("Key_UpdateCheckUrl");
                if (string.IsNullOrEmpty(url) || !HttpService.UpdateService.Instance.CheckInternetConnection())
                    return;

                string reply = HttpService.UpdateService.Instance.Get(url);
                Version newest;
                if (string.IsNullOrWhiteSpace(reply) || !Version.TryParse(reply.Trim(), out newest))
                {
                    LogHelper.LogInfo("update check: no version in the reply");
                    return;
                }
                Version current = Assembly.GetEntryAssembly().GetName().Version;
                LogHelper.LogInfo("update check: current " + current + ", newest " + newest);
                if (newest <= current)
                    return;

                Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowUpdateDialog(ownerHandle, newest)));
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private static void ShowUpdateDialog(IntPtr ownerHandle, Version newest)
        {
            UpdateDialog updateDialog = new UpdateDialog();
            UpdateViewModel updateViewModel = updateDialog.DataContext as UpdateViewModel;
            if (updateViewModel != null)
            {
                updateViewModel.AppText = App.SoftwareModel.Soft_Name;
                updateViewModel.VersionStr = newest.ToString();
            }
            if (ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(updateDialog).Owner = ownerHandle;
            }
            updateDialog.Show();
        }
    }
}
