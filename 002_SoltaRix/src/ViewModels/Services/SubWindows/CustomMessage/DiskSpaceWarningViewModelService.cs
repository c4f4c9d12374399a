/*
 * Handles the disk-space warning dialog through static flags on DiskSpaceWarningViewModel. Loaded
 * clears both flags, so a choice from an earlier showing does not carry over. Confirm sets IsExit,
 * Cancel sets IsRetry, and each then closes the window passed as the command parameter.
 */
using LanleVel.MVVM.Framework;
using System.Windows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;

namespace SoltaRix.ViewModels.Services.SubWindows.CustomMessage
{
    public static class DiskSpaceWarningViewModelService
    {

        #region DiskSpaceWarning 确定按钮
        /// <summary>
        /// DiskSpaceWarning 确定按钮
        /// </summary>
        /// <param name="parameter"></param>
        public static void Confirm(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;
            DiskSpaceWarningViewModel.IsExit = true;
            window.Close();
        }
        #endregion

        #region DiskSpaceWarning 取消按钮
        /// <summary>
        /// DiskSpaceWarning 取消按钮
        /// </summary>
        /// <param name="parameter"></param>
        public static void Cancel(EventCommandParameter parameter)
        {
            Window window = parameter.Parameter as Window;
            // Only the flag for the pressed button is set; the other stays false from Loaded.
            DiskSpaceWarningViewModel.IsRetry = true;
            window.Close();
        }
        #endregion

        internal static void Loaded(EventCommandParameter obj)
        {
            DiskSpaceWarningViewModel.IsExit = false;
            DiskSpaceWarningViewModel.IsRetry = false;
        }
    }
}
