using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// The enabled hot-key items changed.
    /// </summary>
    public class HotKeyItemsEnabledChangedEventArgs : EventArgs
    {
    }
}
