using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Removes a folder item, by key or, without a key, by path.
    /// </summary>
    public class FolderDeleteItemEventArg : EventArgs
    {
        public FolderDeleteItemEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        public string ItemKey { get; set; }

        public string ItemPath { get; set; }
    }
}
