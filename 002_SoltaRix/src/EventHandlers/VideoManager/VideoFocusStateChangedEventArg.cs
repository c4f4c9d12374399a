using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoFocusStateChangedEventArg : EventArgs
    {
    }
}
