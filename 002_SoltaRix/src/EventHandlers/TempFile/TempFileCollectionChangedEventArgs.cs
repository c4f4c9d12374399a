using SoltaRix.Enums.FolderView;
using SoltaRix.Models.TempFile;
using System;

namespace SoltaRix.EventHandlers.TempFile
{
    /// <summary>
    /// The captured pages changed: a page added, or all removed.
    /// </summary>
    public class TempFileCollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The page added.
        /// </summary>
        public MultiPageModel FileModel { get; set; }

        public OperationType Operation { get; set; }
    }
}
