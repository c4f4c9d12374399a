using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoLecenseChangedArg : EventArgs
    {
    }
}
