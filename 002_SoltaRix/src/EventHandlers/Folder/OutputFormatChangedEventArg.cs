using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.Folder
{
    /// <summary>
    /// The output format changed.
    /// </summary>
    public class OutputFormatChangedEventArg : EventArgs
    {
        public OutputFormatEnum OutputFormat { get; set; }
    }
}
