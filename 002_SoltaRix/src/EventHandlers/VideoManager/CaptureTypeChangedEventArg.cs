using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class CaptureTypeChangedEventArg : EventArgs
    {
    }
}
