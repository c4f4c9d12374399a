using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Newtonsoft.Json;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;

namespace SoltaRix.Services.SubWindows
{
    /// <summary>
    /// Asks the update server (last setting "Key_UpdateCheckUrl", empty: no check) which version
    /// it offers; its reply is an UpdateVersionModel in JSON. When that version is newer than this
    /// program, the update dialog is shown, and it downloads the package (DownloadPackage).
    /// </summary>
    public class UpdateSoftwareService : IUpdateSoftware
    {
        /// <summary>
        /// Called for every build, through MainViewModelService.CheckAutoUpate (at start and from
        /// the help page), which passes isAuto true.
        /// </summary>
        public void CheckAutoUpdate(IntPtr ownerHandle, bool isAuto)
        {
            try
            {
                if (!HttpService.UpdateService.Instance.CheckInternetConnection())
                    return;
                UpdateVersionModel offer = GetNewVersion();
                if (offer == null)
                    return;
                Application.Current.Dispatcher.BeginInvoke(new Action(() => ShowUpdateDialog(ownerHandle, offer)));
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The version the update server offers when it is newer than this program; null when it
        /// is not, or when no server is set or none answers.
        /// </summary>
        public static UpdateVersionModel GetNewVersion()
        {
            string url = LastSettingHelper.ReadValue<string>("Key_UpdateCheckUrl");
            if (string.IsNullOrEmpty(url))
                return null;
            try
            {
                UpdateVersionModel offer = JsonConvert.DeserializeObject<UpdateVersionModel>(HttpService.UpdateService.Instance.Get(url));
                LogHelper.LogInfo("update check: current " + CurrentVersion + ", offered " + (offer == null ? null : offer.versionName));
                return offer != null && IsNewer(offer.versionName) ? offer : null;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// This program's version.
        /// </summary>
        public static Version CurrentVersion
        {
            get { return typeof(UpdateSoftwareService).Assembly.GetName().Version; }
        }

        /// <summary>
        /// Whether versionName (such as "6.5.6.0") is a version above this program's.
        /// </summary>
        private static bool IsNewer(string versionName)
        {
            Version offered;
            return Version.TryParse(versionName, out offered) && offered > CurrentVersion;
        }

        /// <summary>
        /// Downloads the offered package into folder from the first of its addresses (urls, then
        /// urlLocal) that answers; its path, or null when none does.
        /// </summary>
        public static string DownloadPackage(UpdateVersionModel offer, string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (string url in (offer.urls ?? new string[0]).Concat(new[] { offer.urlLocal }).Where(u => !string.IsNullOrEmpty(u)))
            {
                string path = Path.Combine(folder, string.IsNullOrEmpty(offer.fileName) ? Path.GetFileName(new Uri(url).LocalPath) : offer.fileName);
                try
                {
                    HttpService.UpdateService.Instance.DownFileByUrl(url, path);
                    LogHelper.LogInfo("update " + offer.versionName + " downloaded to " + path);
                    return path;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(url + ": " + ex.Message);
                }
            }
            return null;
        }

        private static void ShowUpdateDialog(IntPtr ownerHandle, UpdateVersionModel offer)
        {
            UpdateDialog updateDialog = new UpdateDialog();
            UpdateViewModel updateViewModel = updateDialog.DataContext as UpdateViewModel;
            if (updateViewModel != null)
            {
                updateViewModel.VersionStr = offer.versionName;
            }
            if (ownerHandle != IntPtr.Zero)
            {
                new WindowInteropHelper(updateDialog).Owner = ownerHandle;
            }
            updateDialog.Show();
        }
    }
}
