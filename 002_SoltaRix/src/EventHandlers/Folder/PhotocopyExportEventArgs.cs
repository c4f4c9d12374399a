using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A hot-key export for photocopy finished.
    /// </summary>
    public class PhotocopyExportEventArgs : EventArgs
    {
        public bool IsExportSuccess { get; set; }

        /// <summary>
        /// The exported file.
        /// </summary>
        public string DestPath { get; set; }

        /// <summary>
        /// The source files.
        /// </summary>
        public List<string> SrcPathList { get; set; }
    }
}
