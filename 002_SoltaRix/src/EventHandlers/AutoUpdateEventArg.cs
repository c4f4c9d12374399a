using System;

namespace SoltaRix.EventHandlers
{
    public class AutoUpdateEventArg : EventArgs
    {
    }
}
