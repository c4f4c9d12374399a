using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileProcessValueChangedEventArg : EventArgs
    {
    }
}
