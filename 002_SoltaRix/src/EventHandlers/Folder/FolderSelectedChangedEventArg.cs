using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The current file of the folder view changed.
    /// </summary>
    public class FolderSelectedChangedEventArg : EventArgs
    {
        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public FileModel CurrentFile { get; set; }
    }
}
