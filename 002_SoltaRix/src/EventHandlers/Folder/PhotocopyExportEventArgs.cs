using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// An export for photocopy finished.
    /// </summary>
    public class PhotocopyExportEventArgs : EventArgs
    {
        public bool IsExportSuccess { get; set; }

        /// <summary>
        /// The exported file.
        /// </summary>
        public string DestPath { get; set; }

        /// <summary>
        /// The exported files of an image export, one a page; null when DestPath is the file.
        /// </summary>
        public List<string> DestPathList { get; set; }

        /// <summary>
        /// The source files.
        /// </summary>
        public List<string> SrcPathList { get; set; }
    }
}
