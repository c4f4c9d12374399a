using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A folder item got its final path.
    /// </summary>
    public class FolderUpdateItemEventArg : EventArgs
    {
        public FolderUpdateItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
            IsUpdateName = true;
        }

        public string ItemKey { get; set; }

        public string ItemPath { get; set; }

        /// <summary>
        /// Whether the shown name follows the new path; true unless set.
        /// </summary>
        public bool IsUpdateName { get; set; }
    }
}
