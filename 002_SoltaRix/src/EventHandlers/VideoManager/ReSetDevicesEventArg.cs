using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The device list was rebuilt.
    /// </summary>
    public class ReSetDevicesEventArg : EventArgs
    {
        public bool IsVideoShowing { get; set; }

        public List<MainDevice> Devices { get; set; }
    }
}
