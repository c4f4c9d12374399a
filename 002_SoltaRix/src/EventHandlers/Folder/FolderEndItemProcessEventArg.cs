using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderEndItemProcessEventArg : EventArgs
    {
    }
}
