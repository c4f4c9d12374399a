using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers
{
    /// <summary>
    /// The user chose how to export the book.
    /// </summary>
    public class BookExportTypeEventArg : EventArgs
    {
        public ExportType ExportType { get; set; }
    }
}
