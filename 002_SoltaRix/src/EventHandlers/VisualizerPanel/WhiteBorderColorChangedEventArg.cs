using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The whiteboard colour changed.
    /// </summary>
    public class WhiteBorderColorChangedEventArg : EventArgs
    {
    }
}
