using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Progress of timed capture.
    /// </summary>
    public class TempFileProcessValueChangedEventArg : EventArgs
    {
        public double ProcessValue { get; set; }
    }
}
