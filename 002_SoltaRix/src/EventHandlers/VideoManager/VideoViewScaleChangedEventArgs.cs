using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoViewScaleChangedEventArgs : EventArgs
    {
    }
}
