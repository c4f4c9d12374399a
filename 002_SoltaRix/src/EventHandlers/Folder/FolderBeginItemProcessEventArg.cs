using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class FolderBeginItemProcessEventArg : EventArgs
    {
    }
}
