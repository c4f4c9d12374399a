using SoltaRix.Enums.VideoManager;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The video manager status changed.
    /// </summary>
    public class VideoBeforeOptionEventArgs : EventArgs
    {
        public VideoManagerStatus Status { get; set; }
    }
}
