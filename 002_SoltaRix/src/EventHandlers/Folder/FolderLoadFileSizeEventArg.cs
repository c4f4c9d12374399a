using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// Loads the size of a folder item from its file.
    /// </summary>
    public class FolderLoadFileSizeEventArg : EventArgs
    {
        public string ItemKey { get; set; }
    }
}
