using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The video view scale changed.
    /// </summary>
    public class VideoViewScaleChangedEventArgs : EventArgs
    {
        public double Scale { get; set; }
    }
}
