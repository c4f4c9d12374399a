/*
 * Uses NPOI's HSSF model to create legacy .xls workbooks with a styled header row and to append
 * one record row to an existing sheet. AppendExcel loads the whole file into the workBook field,
 * adds a row below the last one and rewrites the file. CreateExcel replaces that field with a
 * fresh workbook. ExcelIsExist lets a caller choose between the two. Both writers report failure
 * as false instead of throwing.
 */
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.IO;
using LanleVel.Log;

namespace SoltaRix.Services.Navigation
{
    public class BarcodeExcelService : IExcelService
    {
        /// <summary>
        /// Excel操作组件对象
        /// </summary>
        private HSSFWorkbook workBook;
        
        //写入Excel
        public bool AppendExcel(string path, string content, string folderImage, string sheetName, List<string> headerList)
        {
            bool isSuccess = false;
            try
            {
                //Excel操作组件初始化
                using (FileStream fs = File.OpenRead(path))
                {
                    // The workbook is fully in memory after this, so the read stream can be closed
                    // before the same path is recreated for writing at the end.
                    workBook = new HSSFWorkbook(fs);  //Open one Excel file
                }

                //sheetid
                var sheet = workBook.GetSheet(sheetName);

                //写文件
                var lastRowIndex = sheet.LastRowNum + 1;
                // LastRowNum is the zero-based index of the last row, so +1 lands directly below
                // it; with only the header row at index 0, the new record goes to row 1.
                var row = sheet.CreateRow(lastRowIndex);
                var cell = row.CreateCell(0);
                // The content goes to column 0, which CreateExcel made wide.
                cell.SetCellValue(content);
                cell.CellStyle.WrapText = true;
                
                // Columns 1 and 2 are written only when an image path is given; otherwise the row
                // has cells in columns 0, 3 and 4.
                if (!string.IsNullOrEmpty(folderImage))
                {
                    // GetFileName keeps only the last path segment, e.g. "C:\scans\a.jpg" gives
                    // "a.jpg" for column 1, while column 2 keeps the full path.
                    var imageName = System.IO.Path.GetFileName(folderImage);
                    var fileCell = row.CreateCell(1);
                    fileCell.SetCellValue(imageName);
                    fileCell.CellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

                    //目录样式
                    ICellStyle fileCellStyle = workBook.CreateCellStyle();
                    fileCellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                    IFont fileFont = workBook.CreateFont();
                    fileFont.Color = HSSFColor.Blue.Index;
                    fileFont.Underline = FontUnderlineType.Single;
                    fileCellStyle.SetFont(fileFont);

                    var folderImageCell = row.CreateCell(2);
                    folderImageCell.SetCellValue(folderImage);
                    // A Url hyperlink whose address is the full image path, so the cell links to
                    // that file.
                    HSSFHyperlink hyperlink_folderImage = new HSSFHyperlink(NPOI.SS.UserModel.HyperlinkType.Url);
                    hyperlink_folderImage.Address = folderImage;
                    folderImageCell.Hyperlink = hyperlink_folderImage;
                    folderImageCell.CellStyle = fileCellStyle;
                }

                // Columns 3 and 4 each store a DateTime.Now reading. The data format decides
                // whether the date or the time of day is shown.
                var dateCell = row.CreateCell(3);
                dateCell.SetCellValue(DateTime.Now);
                //设置格式
                ICellStyle dateCellStyle = workBook.CreateCellStyle();
                dateCellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                // CreateDataFormat gives the workbook's format table, and GetFormat returns the
                // index for the pattern, adding it if needed.
                IDataFormat format_date = workBook.CreateDataFormat();
                dateCellStyle.DataFormat = format_date.GetFormat("yyyy/mm/dd");
                dateCell.CellStyle = dateCellStyle;

                var timeCell = row.CreateCell(4);
                timeCell.SetCellValue(DateTime.Now);
                //设置格式
                ICellStyle timeCellStyle = workBook.CreateCellStyle();
                timeCellStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
                IDataFormat format_time = workBook.CreateDataFormat();
                timeCellStyle.DataFormat = format_time.GetFormat("hh:mm:ss");
                timeCell.CellStyle = timeCellStyle;

                //auto
                sheet.AutoSizeColumn(1);
                sheet.AutoSizeColumn(2);
                sheet.AutoSizeColumn(3);
                sheet.AutoSizeColumn(4);

                //写操作
                FileStream fss = new FileStream(path, FileMode.Create);
                workBook.Write(fss);
                fss.Close();

                isSuccess = true;
            }
            catch
            {
                // Any failure returns false without logging, e.g. a missing file, or a missing
                // sheet (GetSheet returns null and LastRowNum then throws).
                isSuccess = false;
            }

            return isSuccess;
        }

        //创建Excel
        public bool CreateExcel(String targetPath, String sheetName, List<String> headerList)
        {
            bool isSuccess = false;
            // The stream is opened before the try so the catch can close it. The file at
            // targetPath is created or truncated before any workbook content exists.
            FileStream fs = new FileStream(targetPath, FileMode.Create);
            try
            {
                //新建Excel文件
                workBook = new HSSFWorkbook();

                //创建一个页签
                ISheet sheet = workBook.CreateSheet(sheetName);

                // Widths are in 1/256 of a character, so 200 * 64 = 12800 gives column 0 about 50
                // characters.
                sheet.SetColumnWidth(0, 200 * 64);

                IRow rowhead = sheet.CreateRow(0);

                //样式
                //背景(颜色,填充)
                //字体(颜色)
                //对齐(垂直,水平)

                ICellStyle titleCellStyle = workBook.CreateCellStyle();
                titleCellStyle.FillForegroundColor = 34;
                // The fill colour set above only shows because the pattern is a solid foreground.
                titleCellStyle.FillPattern = FillPattern.SolidForeground;
                titleCellStyle.VerticalAlignment = VerticalAlignment.Center;

                IFont font = workBook.CreateFont();
                font.Color = HSSFColor.Black.Index;
                font.IsBold = true;
                titleCellStyle.SetFont(font);

                // One header cell per entry, in columns 0 to Count - 1, all sharing
                // titleCellStyle. An empty list leaves row 0 with no cells.
                for (int i = 0; i < headerList.Count; i++)
                {
                    // GetRow(0) returns rowhead, created above.
                    ICell cell = HSSFCellUtil.CreateCell(sheet.GetRow(0), i, headerList[i]);
                    cell.CellStyle = titleCellStyle;
                }

                //写操作
                workBook.Write(fs);
                fs.Close();

                isSuccess = true;
            }
            catch (Exception ex)
            {
                // The error is logged and the stream closed, so targetPath may be left empty or
                // partly written.
                LogHelper.LogError(ex);
                fs.Close();
                isSuccess = false;
            }

            return isSuccess;
        }

        public bool ExcelIsExist(string path)
        {
            return File.Exists(path);
        }
    }
}
