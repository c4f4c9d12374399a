using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The visualizer navigation (visualizer, whiteboard, split screen) changed.
    /// </summary>
    public class VPNavigationSelectedChangedArg : EventArgs
    {
        /// <summary>
        /// The navigation selected now.
        /// </summary>
        public VPNavigationEnum NavigationEnum { get; set; }

        /// <summary>
        /// The navigation selected before.
        /// </summary>
        public VPNavigationEnum PreNavigationEum { get; set; }
    }
}
