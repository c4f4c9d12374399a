using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoKeyButtonDeviceChangeEventArgs : EventArgs
    {
    }
}
