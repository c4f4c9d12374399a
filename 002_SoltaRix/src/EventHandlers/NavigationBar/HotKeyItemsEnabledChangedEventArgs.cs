using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class HotKeyItemsEnabledChangedEventArgs : EventArgs
    {
    }
}
