using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Shows another whiteboard page.
    /// </summary>
    public class WhitePageChangedEventArg : EventArgs
    {
        /// <summary>
        /// Page to show.
        /// </summary>
        public int Index { get; set; }
    }
}
