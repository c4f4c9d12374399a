using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class PIPChangedEventArg : EventArgs
    {
    }
}
