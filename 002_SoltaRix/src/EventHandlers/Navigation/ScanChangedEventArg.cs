using System;

namespace SoltaRix.EventHandlers.Navigation
{
    public class ScanChangedEventArg : EventArgs
    {
    }
}
