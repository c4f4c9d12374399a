using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    public class VideoRecordStatusChangedEventArg : EventArgs
    {
    }
}
