using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Picture in picture was opened or closed.
    /// </summary>
    public class PIPChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
