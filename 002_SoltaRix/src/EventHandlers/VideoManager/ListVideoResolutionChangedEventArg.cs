using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class ListVideoResolutionChangedEventArg : EventArgs
    {
    }
}
