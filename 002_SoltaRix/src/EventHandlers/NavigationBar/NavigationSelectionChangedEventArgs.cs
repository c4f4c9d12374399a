using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class NavigationSelectionChangedEventArgs : EventArgs
    {
    }
}
