using System;
using System.Windows;

namespace SoltaRix.EventHandlers.SubWindows
{
    /// <summary>
    /// Asks to close a window.
    /// </summary>
    public class CloseWindowEventArg : EventArgs
    {
        /// <summary>
        /// The window to close.
        /// </summary>
        public Window CloseWindow { get; set; }

        /// <summary>
        /// Whether temporary data is cleaned up.
        /// </summary>
        public bool IsNeedCleaUpTempData { get; set; }
    }
}
