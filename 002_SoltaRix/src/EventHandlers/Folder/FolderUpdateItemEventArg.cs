using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderUpdateItemEventArg : EventArgs
    {
    }
}
