using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class BarcodeScanChangedEventArg : EventArgs
    {
    }
}
