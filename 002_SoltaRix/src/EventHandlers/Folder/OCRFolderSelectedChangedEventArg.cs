using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The current file of the OCR folder changed.
    /// </summary>
    public class OCRFolderSelectedChangedEventArg : EventArgs
    {
        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public OCRFolderPreviewModel CurrentFile { get; set; }
    }
}
