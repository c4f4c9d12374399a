using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileDeleteImageEventArg : EventArgs
    {
    }
}
