using System.Collections.Generic;
using SoltaRix.Models.FolderView;

namespace SoltaRix.Services.Print
{
    /// <summary>
    /// Prints files and tells whether a file can be printed.
    /// </summary>
    public interface IPrint
    {
        void Print(List<string> printFolderPath);
        void CanPrint(FolderPreviewModel currentFile);
    }
}
