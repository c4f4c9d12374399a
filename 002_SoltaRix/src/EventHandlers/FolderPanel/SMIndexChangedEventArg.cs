using System;

namespace SoltaRix.EventHandlers.FolderPanel
{
    public class SMIndexChangedEventArg : EventArgs
    {
    }
}
