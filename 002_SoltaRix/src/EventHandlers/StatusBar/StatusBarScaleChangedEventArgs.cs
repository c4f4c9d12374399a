using System;

namespace SoltaRix.EventHandlers.StatusBar
{
    /// <summary>
    /// A preview scale was chosen in the status bar.
    /// </summary>
    public class StatusBarScaleChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Factor; 1.5 is 150%.
        /// </summary>
        public double Scale { get; set; }
    }
}
