using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileBookCollectionChangedEventArg : EventArgs
    {
    }
}
