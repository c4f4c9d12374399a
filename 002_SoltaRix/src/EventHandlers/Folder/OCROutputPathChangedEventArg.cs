using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The OCR output folder changed.
    /// </summary>
    public class OCROutputPathChangedEventArg : EventArgs
    {
        public string CurrentPath { get; set; }
    }
}
