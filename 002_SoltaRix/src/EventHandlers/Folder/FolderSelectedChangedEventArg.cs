using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderSelectedChangedEventArg : EventArgs
    {
    }
}
