using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// Progress text while captured pages are restored.
    /// </summary>
    public class TempFileLoadingProcessEventArg : EventArgs
    {
        public string ProcessText { get; set; }
    }
}
