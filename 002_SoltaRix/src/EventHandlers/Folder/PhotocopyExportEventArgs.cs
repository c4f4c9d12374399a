using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class PhotocopyExportEventArgs : EventArgs
    {
    }
}
