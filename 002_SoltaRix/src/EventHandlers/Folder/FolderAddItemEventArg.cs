using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderAddItemEventArg : EventArgs
    {
    }
}
