/*
 * Reads ID-card recognition templates and results from a camera SDK wrapper and appends each
 * recognised record to a text file or an .xls workbook. GetIDCardTemplates lists the SDK templates
 * with display keys. Recognise turns one image into field-name/value pairs that end in an empty
 * hyperlink-title entry. AppendData then routes that dictionary by file ending to AppendText or
 * AppendExcel, and both treat the last entry as the link slot that receives the saved image path.
 * In the workbook, CreateExcel writes the dictionary keys as the header row, and AppendExcel
 * writes each record's values in the same position order.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

namespace SoltaRix.Services.Windows.Navigation
{
    public class IDCardRecogniseService : IIDCardRecogniseService
    {
        /// <summary>
        /// Name of the one sheet CreateExcel creates and AppendExcel reads; if a workbook has no
        /// sheet of this name, AppendExcel throws on it, logs the error and returns false.
        /// </summary>
        public const string ExcelSheet = "IDCardInfo";

        #region ID Card
        /// <summary>
        /// Asks the SDK for the template count, then fetches each name by index, so each model's
        /// IDCardIndex is the SDK index that Recognise later takes as IDTemplateIndex. A count of
        /// zero yields an empty collection.
        /// </summary>
        public ObservableCollection<IDCardTypeOptionModel> GetIDCardTemplates()
        {
            var templates = new ObservableCollection<IDCardTypeOptionModel>();
            int nCount = 0;
            CamSDKHelper.GetTemplateCount(ref nCount);
            for (int i = 0; i < nCount; i++)
            {
                // The SDK writes the template name into this 1024-character buffer.
                StringBuilder temName = new StringBuilder(1024);
                int nNameLen = 0;
                CamSDKHelper.GetTemplateInfo(i, temName, ref nNameLen);

                var model = new IDCardTypeOptionModel { IDCardIndex = i, IDCardName = temName.ToString() };
                //predefined types of ID Cards
                model.IDCardTypeMode = IDCardHelper.GetIDCardEnumByName(model.IDCardName);
                // The display key is a language-package key for the known card types, otherwise
                // the enum name itself.
                model.DisplayKey = GetGenericKeyByEnum(model.IDCardTypeMode);
                templates.Add(model);
            }
            return templates;
        }
        /// <summary>
        /// Four enum values map to language-package keys; DLC, VAT, VLC, None and any other value
        /// fall back to the enum's own name, e.g. IDCardTypeEnum.VAT yields "VAT".
        /// </summary>
        private static string GetGenericKeyByEnum(IDCardTypeEnum iDCardEnum)
        {
            switch (iDCardEnum)
            {
                case IDCardTypeEnum.DLC: return iDCardEnum.ToString();
                case IDCardTypeEnum.IDCARD: return "Key_Navigation_IDCard2";
                case IDCardTypeEnum.CARD: return "Key_Navigation_VisitingCard";
                case IDCardTypeEnum.ANOTHER: return "Key_Navigation_AnotherCard";
                case IDCardTypeEnum.PCN: return "Key_Navigation_PCN";
                case IDCardTypeEnum.VAT: return iDCardEnum.ToString();
                case IDCardTypeEnum.VLC: return iDCardEnum.ToString();
                case IDCardTypeEnum.None: return iDCardEnum.ToString();
                default: return iDCardEnum.ToString();
            }
        }
        #endregion
        #region Import 
        /// <summary>
        /// Calls the SDK's Init; the status code is kept only in a local and is not returned.
        /// </summary>
        public void InitRecognise()
        {
            int state = CamSDKHelper.Init();
        }

        /// <summary>
        /// The result stays empty unless recognition and the result count both report 0. On success
        /// it holds one entry per field read, plus a final hyperlink-title key with an empty value.
        /// Any exception, such as a repeated field name hitting Dictionary.Add, is logged, and the
        /// entries gathered so far are returned.
        /// </summary>
        public Dictionary<string, string> Recognise(int IDTemplateIndex, string imagePath)
        {
            var collection = new Dictionary<string, string>();
            try
            {
                int state = CamSDKHelper.Recog(IDTemplateIndex, imagePath);
                if (state == 0)
                {
                    int nCount = 0;
                    state = -1;
                    //read the sdk dll API get info
                    state = CamSDKHelper.GetResultCount(ref nCount);
                    if (state == 0)
                    {
                        var name = new StringBuilder(1024);
                        var content = new StringBuilder(1024);
                        state = -1;
                        // The count is lowered by one before the loop, so indices 0 to count-2 are
                        // read: with a reported count of 5, fields 0–3 are added and index 4 is
                        // never requested.
                        nCount--;
                        for (int j = 0; j < nCount; j++)
                        {
                            state = -1;
                            // The same two buffers are reused for each index, and ToString copies
                            // their current text into the entry.
                            state = CamSDKHelper.GetResultInfo(j, name, content);
                            if (state == 0)
                            {
                                collection.Add(name.ToString(), content.ToString());
                            }
                        }
                        // This empty entry is the last key. AppendText overwrites it with the
                        // image path, and AppendExcel turns its column into a hyperlink.
                        collection.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Hyperlink"], "");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return collection;
        }

        /// <summary>
        /// Returns false for a null collection or when the chosen writer fails; any exception is
        /// logged and also yields false. A path ending in neither "txt" nor "xls" (".xlsx"
        /// included) writes nothing and still returns true. The caller's dictionary may gain a link
        /// entry here.
        /// </summary>
        public bool AppendData(string filePath, string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection, bool isCreateTxtLine = true)
        {
            var result = false;
            try
            {
                if (collection == null)
                {
                    LogHelper.LogInfo("collection is null");
                    return false;
                }
                LogHelper.LogInfo("collection is invalid");
                var linkName = "Picture Link";
                // The link column is titled "Picture Link" only when the record already has a
                // "Notes" key. Otherwise it uses the localised hyperlink title that Recognise also
                // adds, so a record from Recognise already contains it and gains nothing here.
                if (!collection.ContainsKey("Notes")) { linkName = LanguageHelper.CurrentPackage["Key_Excel_Title_Hyperlink"]; }
                // An empty link entry is added only when an image path exists; with no dstPath, a
                // record lacking the key gets no link slot.
                if (!string.IsNullOrEmpty(dstPath) && !collection.ContainsKey(linkName)) { collection.Add(linkName, ""); }
                if (filePath.EndsWith("txt"))
                {
                    LogHelper.LogInfo("AppendText");
                    if (!AppendText(filePath, dstPath, OutputFormat, collection, isCreateTxtLine)) return false;
                }
                else if (filePath.EndsWith("xls"))
                {
                    if (!AppendExcel(filePath, dstPath, OutputFormat, collection)) return false;
                }
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                LogHelper.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Opens the workbook at filePath, or creates it with a header, then appends one row of
        /// values. If the header's cell count differs from the record's entry count, the file is
        /// copied to a timestamped backup (only when the header has cells), deleted and recreated
        /// with the new header. This keeps rows of different shape out of the same sheet. Any
        /// exception is logged and returns false.
        /// </summary>
        public bool AppendExcel(string filePath, string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection)
        {
            var result = false;
            var workbook = new HSSFWorkbook();
            try
            {
                int count = collection.Count;
                ISheet sheet;
                IRow sheetTitle;
                if (File.Exists(filePath))
                {
                    using (FileStream fileStream = File.OpenRead(filePath))
                    {
                        workbook = new HSSFWorkbook(fileStream);
                    }
                }
                else
                {
                    // CreateExcel already writes the new file to disk, so its header matches the
                    // record and the rebuild below is skipped.
                    workbook = CreateExcel(filePath, collection);
                }
                sheet = workbook.GetSheet(ExcelSheet);
                sheetTitle = sheet.GetRow(0);
                // Example: a file with 8 header cells and a record of 9 entries triggers the
                // backup and a fresh file holding only the new header.
                if (sheetTitle.PhysicalNumberOfCells != count)
                {
                    if (sheetTitle.PhysicalNumberOfCells > 0)
                    {
                        //backup
                        File.Copy(filePath, filePath.Replace(".xls", "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls"));
                    }
                    // After this the earlier rows exist only in the backup copy, and no copy is
                    // made when the header row had no cells.
                    File.Delete(filePath);
                    workbook = CreateExcel(filePath, collection);
                    sheet = workbook.GetSheet(ExcelSheet);
                    sheetTitle = sheet.GetRow(0);
                }
                // Clears empty rows left in the sheet, skipping missing ones, before the new row is
                // appended at LastRowNum + 1.
                for (int row = 1; row <= sheet.LastRowNum; row++)
                {
                    var sheetRow = sheet.GetRow(row);
                    if (sheetRow != null && sheetRow.Cells.Count == 0)
                    {
                        sheet.RemoveRow(sheetRow);
                    }
                }
                // LastRowNum is zero-based, so a sheet holding only the header (LastRowNum 0) gets
                // its first record in row 1.
                int rowCount = sheet.LastRowNum + 1;
                var sheetContent = sheet.CreateRow(rowCount);
                // The link always goes in the last column, matching the entry that Recognise or
                // AppendData put at the end.
                int hyperlinkField = count - 1;
                for (int i = 0; i < count; ++i)
                {
                    ICell cell = sheetContent.CreateCell(i);
                    // Values are placed by position, so column i holds the i-th value; no key is
                    // looked up against the header.
                    cell.SetCellValue(collection.Values.ElementAt(i));
                }
                // This runs only for Excel_JPG with at least two entries and a saved image path.
                // The text already written to the last column is replaced by a blue, underlined
                // cell holding the path, with a URL hyperlink to it.
                if (OutputFormat == OutputFormatEnum.Excel_JPG && hyperlinkField > 0 && !string.IsNullOrEmpty(dstPath))
                {
                    var contentStyle = workbook.CreateCellStyle();
                    contentStyle.VerticalAlignment = VerticalAlignment.Center;
                    var contentFont = workbook.CreateFont();
                    contentFont.Color = IndexedColors.Blue.Index;
                    contentFont.Underline = FontUnderlineType.Single;
                    contentStyle.SetFont(contentFont);

                    ICell cell1 = sheetContent.CreateCell(hyperlinkField);
                    cell1.SetCellValue(dstPath);
                    NPOI.HSSF.UserModel.HSSFHyperlink link = new HSSFHyperlink(HyperlinkType.Url);
                    link.Address = dstPath;
                    cell1.Hyperlink = link;
                    cell1.CellStyle = contentStyle;
                }
                for (int i = 0; i < count; ++i)
                {
                    sheet.AutoSizeColumn(i);
                }
                // FileMode.Create rewrites the whole file from the in-memory workbook, which still
                // holds the earlier rows read at the start.
                var savefilestream = new FileStream(filePath, FileMode.Create);
                workbook.Write(savefilestream);
                savefilestream.Close();
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                LogHelper.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Builds a workbook with one sheet whose row 0 holds the dictionary keys in enumeration
        /// order, bold black on fill palette index 34, and saves it to excelPath right away. A
        /// write failure is logged and the in-memory workbook is still returned, so AppendExcel
        /// carries on with it.
        /// </summary>
        public static HSSFWorkbook CreateExcel(string excelPath, Dictionary<string, string> collection)
        {
            var hssfworkbook = new HSSFWorkbook();
            try
            {
                var sheet = hssfworkbook.CreateSheet(ExcelSheet);
                sheet.CreateRow(0);

                ICellStyle titleCellStyle = hssfworkbook.CreateCellStyle();
                titleCellStyle.FillForegroundColor = 34;
                titleCellStyle.FillPattern = FillPattern.SolidForeground;
                IFont font = hssfworkbook.CreateFont();
                font.Color = HSSFColor.Black.Index;
                font.IsBold = true;
                titleCellStyle.SetFont(font);

                IRow sheetTitle = sheet.GetRow(0);
                for (int i = 0; i < collection.Count; ++i)
                {
                    // HSSFCellUtil.CreateCell stores the key as the cell's string value.
                    ICell cell = HSSFCellUtil.CreateCell(sheetTitle, i, collection.Keys.ElementAt(i));
                    cell.CellStyle = titleCellStyle;
                }
                //Write the stream data of workbook to the root directory
                var file = new FileStream(excelPath, FileMode.Create);
                hssfworkbook.Write(file);
                file.Close();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return hssfworkbook;
        }

        /// <summary>
        /// 建立文本
        /// </summary>
        /// <param name="filePath"></param>
        public static void CreateText(string filePath)
        {
            // Creates an empty file only when none exists, so earlier records are never truncated.
            if (!File.Exists(filePath))
            {
                File.AppendAllText(filePath, "", Encoding.UTF8);
            }
        }

        /// <summary>
        /// Appends one record as "key:value" lines, preceded by a dashed separator when
        /// isCreateLine is true. Entries with empty values are left out, so the empty link slot
        /// from Recognise appears only once it is filled. For Text_JPG with an image path, the last
        /// entry's value is overwritten in the caller's dictionary, and an empty collection then
        /// makes Keys.Last throw, which is logged and returns false.
        /// </summary>
        public bool AppendText(string filePath,  string dstPath, OutputFormatEnum OutputFormat, Dictionary<string, string> collection, bool isCreateLine = true)
        {
            var result = false;
            try
            {
                CreateText(filePath);
                int count = collection.Count;
                string infoStr = "";
                if (isCreateLine) infoStr = "--------------------------------------------------------------";
                if (OutputFormat == OutputFormatEnum.Text_JPG && !string.IsNullOrEmpty(dstPath))
                {
                    collection[collection.Keys.Last()] = dstPath;
                }
                // Example: with "Name" = "A" and a link slot filled with an image path, the
                // appended text is the dashed line, a newline, "Name:A", a newline, then the link
                // key, a colon, the path and a newline.
                infoStr += Environment.NewLine;
                foreach (var key in collection.Keys)
                {
                    if (string.IsNullOrEmpty(collection[key])) continue;
                    infoStr += key + ":" + collection[key];
                    infoStr += Environment.NewLine;
                }
                File.AppendAllText(filePath, infoStr, Encoding.UTF8);
                result = true;
            }
            catch (Exception ex)
            {
                result = false;
                LogHelper.LogError(ex);
            }
            return result;
        }
        #endregion
    }
}
