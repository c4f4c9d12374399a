using System;

namespace SoltaRix.EventHandlers.StatusBar
{
    public class StatusBarScaleChangedEventArgs : EventArgs
    {
    }
}
