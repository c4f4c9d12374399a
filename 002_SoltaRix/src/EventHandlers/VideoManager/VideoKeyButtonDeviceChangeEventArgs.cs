using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// A device with or without a key button was connected.
    /// </summary>
    public class VideoKeyButtonDeviceChangeEventArgs : EventArgs
    {
        public bool IsHaveKeyButton { get; set; }
    }
}
