using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderDeleteItemEventArg : EventArgs
    {
    }
}
