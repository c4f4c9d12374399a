using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The barcode scan mode changed.
    /// </summary>
    public class BarcodeScanChangedEventArg : EventArgs
    {
        public BarcodeScanEnum Scan { get; set; }
    }
}
