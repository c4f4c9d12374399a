using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class RefreshViewEventArg : EventArgs
    {
    }
}
