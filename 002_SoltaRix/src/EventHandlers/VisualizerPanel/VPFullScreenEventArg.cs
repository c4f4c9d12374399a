using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class VPFullScreenEventArg : EventArgs
    {
    }
}
