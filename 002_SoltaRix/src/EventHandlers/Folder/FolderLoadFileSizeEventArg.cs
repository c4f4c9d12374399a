using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderLoadFileSizeEventArg : EventArgs
    {
    }
}
