using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderTooSmallEventArg : EventArgs
    {
    }
}
