using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    public class SplitStyleChangedEventArg : EventArgs
    {
    }
}
