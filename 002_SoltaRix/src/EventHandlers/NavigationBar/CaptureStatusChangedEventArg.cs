using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class CaptureStatusChangedEventArg : EventArgs
    {
    }
}
