using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// A book spread is being captured.
    /// </summary>
    public class TempFileBookCollectionChangedEventArg : EventArgs
    {
        public BookPageModel BookPage { get; set; }
    }
}
