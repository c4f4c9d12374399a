using System;

namespace SoltaRix.EventHandlers.FolderPanel
{
    public class SMShotCountChangedEventArg : EventArgs
    {
    }
}
