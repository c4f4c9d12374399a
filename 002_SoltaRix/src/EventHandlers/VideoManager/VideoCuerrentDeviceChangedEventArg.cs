using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoCuerrentDeviceChangedEventArg : EventArgs
    {
    }
}
