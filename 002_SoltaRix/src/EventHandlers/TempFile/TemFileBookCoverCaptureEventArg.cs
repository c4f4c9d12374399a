using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// A book cover is being captured.
    /// </summary>
    public class TemFileBookCoverCaptureEventArg : EventArgs
    {
        public BookSinglePageModel FileModel { get; set; }
    }
}
