using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// Opens the book export with the current output option and export type.
    /// </summary>
    public class BookExportEventArg : EventArgs
    {
        public OutputFormatOptionModel OutputOption { get; set; }

        public ExportType ExportType { get; set; }
    }
}
