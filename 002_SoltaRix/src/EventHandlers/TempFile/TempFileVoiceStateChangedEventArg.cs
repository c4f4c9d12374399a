using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Event data sent when the voice tips of temporary files change state.
    /// </summary>
    public class TempFileVoiceStateChangedEventArg : EventArgs
    {
        public bool IsSuccess { get; set; }
        public bool IsVoiceTipCanVisible { get; set; }
        public bool IsCancelAll { get; set; }
        public List<string> Paths { get; set; }
    }
}
