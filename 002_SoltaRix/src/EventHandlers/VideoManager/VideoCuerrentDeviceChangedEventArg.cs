using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The current device changed.
    /// </summary>
    public class VideoCuerrentDeviceChangedEventArg : EventArgs
    {
        /// <summary>
        /// Null when there is no device.
        /// </summary>
        public DeviceModel CurDeviceModel { get; set; }
    }
}
