using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A folder item starts processing.
    /// </summary>
    public class FolderBeginItemProcessEventArg : EventArgs
    {
        public FolderBeginItemProcessEventArg(string itemKey)
        {
            ItemKey = itemKey;
        }

        public string ItemKey { get; set; }
    }
}
