using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class SplitSreenHVChangedEventArg : EventArgs
    {
    }
}
