using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The folder shown changed.
    /// </summary>
    public class FolderPathChangedEventArg : EventArgs
    {
        public string NewPath { get; set; }
    }
}
