using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The visualizer video was shown or hidden.
    /// </summary>
    public class VDeviceShowChangedEventArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
