using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The licence state of the device changed.
    /// </summary>
    public class VideoLecenseChangedArg : EventArgs
    {
        public bool IsLencense { get; set; }
    }
}
