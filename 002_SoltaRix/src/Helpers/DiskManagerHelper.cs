using LanleVel.Log;
using SoltaRix.ViewModels.NavigationBar;
using System;
using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Watches the free space of the drives the program writes to.
    /// </summary>
    public static class DiskManagerHelper
    {
        /// <summary>
        /// Below this many bytes a drive counts as nearly full (500 MB).
        /// </summary>
        private const long MinFreeSpace = 500L * 1024 * 1024;

        /// <summary>
        /// Warns the user when the drive of the navigation's output folder, or of the temp folder,
        /// is nearly full.
        /// </summary>
        public static void DiskSpaceProc(BaseNavigationViewModel navigation)
        {
            string folder = navigation?.FolderParameter?.CurrentFolderPath;
            foreach (string path in new[] { folder, PathHelper.GetTempFolderPath() })
            {
                if (string.IsNullOrEmpty(path))
                    continue;
                try
                {
                    string root = Path.GetPathRoot(Path.GetFullPath(path));
                    if (string.IsNullOrEmpty(root))
                        continue;
                    DriveInfo drive = new DriveInfo(root);
                    if (drive.IsReady && drive.AvailableFreeSpace < MinFreeSpace)
                    {
                        LogHelper.LogInfo("Disk space low on " + drive.Name + ": " + drive.AvailableFreeSpace);
                        ShowDialogHelper.ShowAutoCloseWindow(string.Empty, LanguageSetHelper.GetLanguage("CLEARWARINGKEY"), LanguageSetHelper.GetLanguage("Key_DiskSpaceLowTip") + " " + drive.Name);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
        }
    }
}
