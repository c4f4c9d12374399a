using LanleVel.Log;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.IO;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Writes recognised text into a workbook, one row a page.
    /// </summary>
    public static class ExcelHelper
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Adds a row holding content to the sheet sheetName of the workbook excelName in folder.
        /// A missing workbook or sheet is created, with headerList as its first row when given.
        /// ".xlsx" names are written as Office Open XML, others as .xls.
        /// </summary>
        public static bool AppentExcel(string folder, string content, string excelName, string sheetName, List<string> headerList)
        {
            lock (sync)
            {
                try
                {
                    Directory.CreateDirectory(folder);
                    string path = Path.Combine(folder, excelName);
                    bool isXlsx = string.Equals(Path.GetExtension(path), ".xlsx", StringComparison.OrdinalIgnoreCase);
                    IWorkbook workbook;
                    if (File.Exists(path))
                    {
                        using (FileStream stream = File.OpenRead(path))
                        {
                            workbook = isXlsx ? (IWorkbook)new XSSFWorkbook(stream) : new HSSFWorkbook(stream);
                        }
                    }
                    else
                    {
                        workbook = isXlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                    }

                    ISheet sheet = workbook.GetSheet(sheetName);
                    int rowIndex = 0;
                    if (sheet == null)
                    {
                        sheet = workbook.CreateSheet(sheetName);
                        if (headerList != null && headerList.Count > 0)
                        {
                            IRow header = sheet.CreateRow(0);
                            for (int i = 0; i < headerList.Count; i++)
                                header.CreateCell(i).SetCellValue(headerList[i]);
                            rowIndex = 1;
                        }
                    }
                    else if (sheet.PhysicalNumberOfRows > 0)
                    {
                        rowIndex = sheet.LastRowNum + 1;
                    }

                    ICell cell = sheet.CreateRow(rowIndex).CreateCell(0);
                    ICellStyle style = workbook.CreateCellStyle();
                    style.WrapText = true;
                    cell.CellStyle = style;
                    cell.SetCellValue(content ?? string.Empty);
                    sheet.SetColumnWidth(0, 100 * 256);

                    using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                    {
                        workbook.Write(stream);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    return false;
                }
            }
        }
    }
}
