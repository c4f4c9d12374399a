using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileLoadingProcessEventArg : EventArgs
    {
    }
}
