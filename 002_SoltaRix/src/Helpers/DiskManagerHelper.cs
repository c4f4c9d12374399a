using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Views.SubWindows.CustomMessage;
using System;
using System.IO;
using System.Windows;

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
        /// Shows the disk-full window when the drive of the navigation's output folder, or of the
        /// temp folder, is nearly full: Exit closes the program, Retry checks again. Captures are
        /// refused until a check finds room again.
        /// </summary>
        public static void DiskSpaceProc(BaseNavigationViewModel navigation)
        {
            string drive;
            while ((drive = CheckDiskSpace(MinFreeSpace, navigation?.FolderParameter?.CurrentFolderPath, PathHelper.GetTempFolderPath())) != null)
            {
                ApplicationHelper.Invoke(() => new DiskSpaceWarningDialog { DataContext = new DiskSpaceWarningViewModel { WarningText = LanguageSetHelper.GetLanguage("Key_DiskSpaceLowTip") + " " + drive } }.ShowDialog());
                if (DiskSpaceWarningViewModel.IsExit)
                    ApplicationHelper.Invoke(() => EventAggregator<CloseWindowEventArg>.Instance.Publish(null, new CloseWindowEventArg { CloseWindow = Application.Current.MainWindow, IsNeedCleaUpTempData = true }));
                if (!DiskSpaceWarningViewModel.IsRetry)
                    return;
            }
        }

        /// <summary>
        /// Sets DiskSpaceWarningViewModel.IsDiskSpaceNotEnough: true when the drive of one of the
        /// paths has less than minFreeSpace bytes free. Returns that drive's name, or null.
        /// </summary>
        public static string CheckDiskSpace(long minFreeSpace, params string[] paths)
        {
            string lowDrive = null;
            foreach (string path in paths)
            {
                if (string.IsNullOrEmpty(path))
                    continue;
                try
                {
                    string root = Path.GetPathRoot(Path.GetFullPath(path));
                    if (string.IsNullOrEmpty(root))
                        continue;
                    DriveInfo drive = new DriveInfo(root);
                    if (drive.IsReady && drive.AvailableFreeSpace < minFreeSpace)
                    {
                        LogHelper.LogInfo("Disk space low on " + drive.Name + ": " + drive.AvailableFreeSpace);
                        lowDrive = drive.Name;
                        break;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }
            DiskSpaceWarningViewModel.IsDiskSpaceNotEnough = lowDrive != null;
            return lowDrive;
        }
    }
}
