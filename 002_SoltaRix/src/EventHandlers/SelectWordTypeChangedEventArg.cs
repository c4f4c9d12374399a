using System;

namespace SoltaRix.EventHandlers
{
    public class SelectWordTypeChangedEventArg : EventArgs
    {
    }
}
