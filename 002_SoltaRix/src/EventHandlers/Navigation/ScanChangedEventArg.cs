using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Navigation
{
    /// <summary>
    /// The scan mode changed.
    /// </summary>
    public class ScanChangedEventArg : EventArgs
    {
        public ScanEnum Scan { get; set; }
    }
}
