using System;

namespace SoltaRix.EventHandlers.TempFile
{
    public class TempFileCollectionChangedEventArgs : EventArgs
    {
    }
}
