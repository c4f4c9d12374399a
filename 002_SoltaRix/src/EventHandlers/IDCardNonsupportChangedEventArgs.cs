using System;

namespace SoltaRix.EventHandlers
{
    public class IDCardNonsupportChangedEventArgs : EventArgs
    {
    }
}
