using System;

namespace SoltaRix.EventHandlers.Capture
{
    public class HZChangedEventArgs : EventArgs
    {
    }
}
