using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OCROutputPathChangedEventArg : EventArgs
    {
    }
}
