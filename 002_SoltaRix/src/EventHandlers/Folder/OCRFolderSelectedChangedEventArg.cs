using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OCRFolderSelectedChangedEventArg : EventArgs
    {
    }
}
