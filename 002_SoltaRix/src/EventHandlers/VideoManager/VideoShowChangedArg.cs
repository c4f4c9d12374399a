using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The video was shown or closed.
    /// </summary>
    public class VideoShowChangedArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
