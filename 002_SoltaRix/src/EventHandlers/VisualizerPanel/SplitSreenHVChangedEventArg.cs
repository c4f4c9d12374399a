using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The split screen switched between horizontal and vertical.
    /// </summary>
    public class SplitSreenHVChangedEventArg : EventArgs
    {
    }
}
