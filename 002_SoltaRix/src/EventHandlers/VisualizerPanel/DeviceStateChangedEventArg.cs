using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    public class DeviceStateChangedEventArg : EventArgs
    {
    }
}
