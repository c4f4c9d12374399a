using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderPathChangedEventArg : EventArgs
    {
    }
}
