using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class VDeviceShowChangedEventArg : EventArgs
    {
    }
}
