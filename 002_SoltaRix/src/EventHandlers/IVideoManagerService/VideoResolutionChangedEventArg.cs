using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    public class VideoResolutionChangedEventArg : EventArgs
    {
    }
}
