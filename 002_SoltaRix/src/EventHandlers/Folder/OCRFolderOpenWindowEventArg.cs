using SoltaRix.Enums;
using SoltaRix.Models.TempFile;
using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Opens the OCR window with the selected images.
    /// </summary>
    public class OCRFolderOpenWindowEventArg : EventArgs
    {
        /// <summary>
        /// The image files.
        /// </summary>
        public List<FileModel> PathList { get; set; }

        /// <summary>
        /// The OCR output format.
        /// </summary>
        public OutputFormatEnum OCROutputFormat { get; set; }
    }
}
