using System;

namespace SoltaRix.EventHandlers
{
    public class IsOpenTTSChangedEventArg : EventArgs
    {
    }
}
