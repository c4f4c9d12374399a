using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The magnifier was opened or closed.
    /// </summary>
    public class MagnifierEventArg : EventArgs
    {
        public bool IsOpen { get; set; }
    }
}
