using System;

namespace SoltaRix.EventHandlers
{
    public class BookCaptureModeChangedEventArg : EventArgs
    {
    }
}
