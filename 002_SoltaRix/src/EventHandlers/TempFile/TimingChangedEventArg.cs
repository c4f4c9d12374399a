using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// The timing mode changed.
    /// </summary>
    public class TimingChangedEventArg : EventArgs
    {
        public TimingEnum Timing { get; set; }
    }
}
