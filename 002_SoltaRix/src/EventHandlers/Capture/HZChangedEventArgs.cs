using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Capture
{
    /// <summary>
    /// The power-line frequency setting changed.
    /// </summary>
    public class HZChangedEventArgs : EventArgs
    {
        public DeviceFrequency Frequency { get; set; }
    }
}
