using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The book capture mode changed (normal pages or covers).
    /// </summary>
    public class BookCaptureModeChangedEventArg : EventArgs
    {
        public BookCaptureModeEnum BookCaptureMode { get; set; }

        /// <summary>
        /// The cover being captured in cover mode.
        /// </summary>
        public BookPageType PageType { get; set; }
    }
}
