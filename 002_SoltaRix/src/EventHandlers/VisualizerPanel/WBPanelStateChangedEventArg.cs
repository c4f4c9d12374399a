using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The whiteboard panel state changed.
    /// </summary>
    public class WBPanelStateChangedEventArg : EventArgs
    {
        public WhiteBorderStateEnum State { get; set; }
    }
}
