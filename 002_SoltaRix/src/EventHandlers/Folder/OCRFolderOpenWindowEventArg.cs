using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OCRFolderOpenWindowEventArg : EventArgs
    {
    }
}
