using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class CurTainStatusChangedEventArg : EventArgs
    {
    }
}
