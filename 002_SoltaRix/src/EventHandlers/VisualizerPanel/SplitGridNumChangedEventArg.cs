using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class SplitGridNumChangedEventArg : EventArgs
    {
    }
}
