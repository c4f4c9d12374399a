using SoltaRix.Enums.VP;
using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The device connection state (USB, AP, STA) changed.
    /// </summary>
    public class DeviceStateChangedEventArg : EventArgs
    {
        public bool IsVideoShow { get; set; }

        public DevieStateEnum DevieState { get; set; }
    }
}
