using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A folder was chosen for the OCR window.
    /// </summary>
    public class OCRSelectFolderPreviewChangedEventArg : EventArgs
    {
        public OCRFolderPreviewModel OCRFolderModel { get; set; }
    }
}
