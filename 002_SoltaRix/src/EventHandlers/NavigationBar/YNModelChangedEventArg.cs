using SoltaRix.Enums.VideoManager;
using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The device list mode changed.
    /// </summary>
    public class YNModelChangedEventArg : EventArgs
    {
        public DeviceListModelEnum ModelEnum { get; set; }
    }
}
