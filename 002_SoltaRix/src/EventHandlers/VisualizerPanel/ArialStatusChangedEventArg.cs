using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class ArialStatusChangedEventArg : EventArgs
    {
    }
}
