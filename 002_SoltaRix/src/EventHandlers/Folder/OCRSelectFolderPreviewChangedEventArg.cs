using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OCRSelectFolderPreviewChangedEventArg : EventArgs
    {
    }
}
