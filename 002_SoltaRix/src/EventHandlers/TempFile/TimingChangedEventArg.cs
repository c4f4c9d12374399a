using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TimingChangedEventArg : EventArgs
    {
    }
}
