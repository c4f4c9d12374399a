using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The visualizer display type changed.
    /// </summary>
    public class VPFullScreenEventArg : EventArgs
    {
        public SoltarixDisplayType SoltarixDisplayType { get; set; }
    }
}
