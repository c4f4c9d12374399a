using SoltaRix.Helpers;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Adds an item to the folder view.
    /// </summary>
    public class FolderAddItemEventArg : EventArgs
    {
        public FolderAddItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        /// <summary>
        /// Key of the folder item.
        /// </summary>
        public string ItemKey { get; set; }

        /// <summary>
        /// Full path of the file; empty while it is being made.
        /// </summary>
        public string ItemPath { get; set; }

        public bool IsImage { get; set; }

        /// <summary>
        /// True while the file is still being processed.
        /// </summary>
        public bool IsProcess { get; set; }

        /// <summary>
        /// Model type of an image item.
        /// </summary>
        public int ModelType { get; set; }

        /// <summary>
        /// Whether the running file number is advanced after adding.
        /// </summary>
        public bool IsAddAndUpdateNumber { get; set; }

        /// <summary>
        /// Sets the arguments for a file that is already written: a new key, its path, done
        /// processing, and the running number advanced.
        /// </summary>
        public void InitalizationWhenExistFile(string path, bool isImage = true)
        {
            ItemKey = PathHelper.GetItemKey();
            ItemPath = path;
            IsImage = isImage;
            IsProcess = false;
            IsAddAndUpdateNumber = true;
        }
    }
}
