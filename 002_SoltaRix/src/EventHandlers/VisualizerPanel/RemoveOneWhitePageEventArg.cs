using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Removes a whiteboard page.
    /// </summary>
    public class RemoveOneWhitePageEventArg : EventArgs
    {
        /// <summary>
        /// Page to remove.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Page to show afterwards, counted after the removal.
        /// </summary>
        public int ShowIndex { get; set; }
    }
}
