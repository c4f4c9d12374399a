using System.Collections.Generic;

namespace SoltaRix.Services
{
    /// <summary>
    /// Creates an .xls list and appends rows to it.
    /// </summary>
    public interface IExcelService
    {
        bool AppendExcel(string path, string content, string folderImage, string sheetName, List<string> headerList);
        bool CreateExcel(string targetPath, string sheetName, List<string> headerList);
        bool ExcelIsExist(string path);
    }
}
