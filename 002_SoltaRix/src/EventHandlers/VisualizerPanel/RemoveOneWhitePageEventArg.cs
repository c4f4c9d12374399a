using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class RemoveOneWhitePageEventArg : EventArgs
    {
    }
}
