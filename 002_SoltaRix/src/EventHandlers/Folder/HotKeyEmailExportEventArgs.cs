using System;
using System.Collections.Generic;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A hot-key export for e-mail finished.
    /// </summary>
    public class HotKeyEmailExportEventArgs : EventArgs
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
