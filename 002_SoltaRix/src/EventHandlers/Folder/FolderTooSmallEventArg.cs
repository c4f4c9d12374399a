using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// A folder item file is too small to be a valid result.
    /// </summary>
    public class FolderTooSmallEventArg : EventArgs
    {
        public string ItemKey { get; set; }

        public string Path { get; set; }
    }
}
