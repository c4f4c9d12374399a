using System;

namespace SoltaRix.EventHandlers.NavigationBar
{
    /// <summary>
    /// Timed (or AI) capture started or stopped.
    /// </summary>
    public class CaptureStatusChangedEventArg : EventArgs
    {
        /// <summary>
        /// True while timed capture runs.
        /// </summary>
        public bool IsBegin { get; set; }

        /// <summary>
        /// True for an AI capture.
        /// </summary>
        public bool IsAiCapture { get; set; }
    }
}
