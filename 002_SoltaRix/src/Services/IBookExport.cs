using System.Collections.Generic;
using SoltaRix.Enums;

namespace SoltaRix.Services
{
    /// <summary>
    /// Exports the pages of a book scan and returns the files written.
    /// </summary>
    public interface IBookExport
    {
        List<string> BookExport(ExportType exportType, List<string> exportList, int compressionRate);
    }
}
