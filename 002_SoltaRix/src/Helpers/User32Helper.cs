using LanleVel.Log;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Win32 window and memory calls.
    /// </summary>
    public static class User32Helper
    {
        #region Win32

        private const int SW_RESTORE = 9;

        [DllImport("user32.dll", EntryPoint = "FindWindow", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

        #endregion Win32

        /// <summary>
        /// Restores the top window with this title and brings it to the front.
        /// </summary>
        public static void ActivateOtherWindow(string title)
        {
            IntPtr hWnd = FindWindow(null, title);
            if (hWnd == IntPtr.Zero)
            {
                LogHelper.LogInfo("ActivateOtherWindow: no window " + title);
                return;
            }
            ShowWindow(hWnd, SW_RESTORE);
            SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Collects garbage and trims the process working set after large images are released.
        /// </summary>
        public static void ClearMemory()
        {
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
    }
}
