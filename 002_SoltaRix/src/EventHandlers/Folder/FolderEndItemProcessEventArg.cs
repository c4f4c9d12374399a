using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A folder item finished processing.
    /// </summary>
    public class FolderEndItemProcessEventArg : EventArgs
    {
        public FolderEndItemProcessEventArg(string itemKey, bool isUpdateAndNumber)
        {
            ItemKey = itemKey;
            IsUpdateAndNumber = isUpdateAndNumber;
        }

        public string ItemKey { get; set; }

        /// <summary>
        /// Whether the running file number is advanced.
        /// </summary>
        public bool IsUpdateAndNumber { get; set; }
    }
}
