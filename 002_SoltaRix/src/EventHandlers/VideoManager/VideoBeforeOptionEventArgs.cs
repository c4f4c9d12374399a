using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoBeforeOptionEventArgs : EventArgs
    {
    }
}
