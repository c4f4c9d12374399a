using System.Collections.Generic;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Writes recognised text into a workbook, one row a page.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Adds a row holding content to the sheet sheetName of the workbook excelName in folder,
        /// through the program's workbook service; a missing workbook is created with headerList.
        /// </summary>
        public static bool AppentExcel(string folder, string content, string excelName, string sheetName, List<string> headerList)
        {
            return FileHelper.AppentExcel(folder, content, null, excelName, sheetName, headerList);
        }
    }
}
