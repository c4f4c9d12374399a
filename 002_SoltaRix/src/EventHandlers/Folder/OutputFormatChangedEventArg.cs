using System;

namespace SoltaRix.EventHandlers.Folder
{
    public class OutputFormatChangedEventArg : EventArgs
    {
    }
}
