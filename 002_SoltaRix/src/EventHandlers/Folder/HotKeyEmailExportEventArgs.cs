using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class HotKeyEmailExportEventArgs : EventArgs
    {
    }
}
