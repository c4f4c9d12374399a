using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The aerial view was opened or closed.
    /// </summary>
    public class ArialStatusChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
