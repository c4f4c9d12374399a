using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class VideoAutoCaptureTimingStateChangedEventArg : EventArgs
    {
    }
}
