using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class NavigationOptionWidthChangedEventArg : EventArgs
    {
    }
}
