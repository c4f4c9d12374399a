using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The width of the navigation options changed.
    /// </summary>
    public class NavigationOptionWidthChangedEventArg : EventArgs
    {
    }
}
