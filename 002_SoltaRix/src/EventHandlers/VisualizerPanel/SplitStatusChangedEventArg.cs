using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Split screen was opened or closed.
    /// </summary>
    public class SplitStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
