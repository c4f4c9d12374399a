using System;

namespace SoltaRix.EventHandlers
{
    public class BookManualCropingChangedEventArgs : EventArgs
    {
    }
}
