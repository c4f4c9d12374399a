using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class SplitStatusChangedEventArg : EventArgs
    {
    }
}
