using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class MaskStatusChangedEventArg : EventArgs
    {
    }
}
