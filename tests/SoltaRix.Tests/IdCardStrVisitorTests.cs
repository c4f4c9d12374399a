/*
 * Tests that IDCardRecogniseService appends recognised ID-card fields and visitor records to Excel
 * and text lists, with the picture path in the last column or line. Each instance works in its own
 * temp folder, which Dispose removes, and loads the en-us language package first because the title
 * of the hyperlink column comes from it. Excel lists are created empty with CreateExcel, filled
 * with AppendData and read back through NPOI by ReadSheet. Recognised builds the set of fields the
 * recogniser returns.
 */
using LanleVel.MVVM.Framework;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SoltaRix.Enums;
using SoltaRix.Services.Windows.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The lists the ID card and visitor pages append to. The pages, the ID card recogniser and
    /// the STR SDK need WPF or the camera's native SDK.
    /// </summary>
    public class IdCardStrVisitorTests : IDisposable
    {
        /// <summary>
        /// The folder is unique per instance, so tests never share list files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "IdCardStrVisitorTests_" + Guid.NewGuid().ToString("N"));

        public IdCardStrVisitorTests()
        {
            Directory.CreateDirectory(dir);
            // This makes the Key_Excel_Title_Hyperlink entry read "Hyperlink", which the header
            // assertions expect.
            LanguageHelper.LoadLanguage("en-us");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static ISheet ReadSheet(string path)
        {
            // HSSFWorkbook loads the whole file, so the sheet is still readable after the stream
            // closes.
            using (FileStream stream = File.OpenRead(path))
                return new HSSFWorkbook(stream).GetSheet(IDCardRecogniseService.ExcelSheet);
        }

        /// <summary>
        /// The fields as IDCardRecogniseService.Recognise returns them: the card's fields, then
        /// the empty link column.
        /// </summary>
        private static Dictionary<string, string> Recognised(string name)
        {
            // Two card fields, then the localized hyperlink title with an empty value; the tests
            // expect AppendData to put the picture path in that slot.
            return new Dictionary<string, string>
            {
                { "姓名", name },
                { "身份证号码", "110101199001011234" },
                { LanguageHelper.CurrentPackage["Key_Excel_Title_Hyperlink"], string.Empty }
            };
        }

        [Fact]
        public void Id_card_fields_go_under_their_names_with_the_picture_linked_last()
        {
            // The page creates the list empty, then appends each card.
            string list = Path.Combine(dir, "IDCARD_3Model.xls");
            // An empty dictionary still creates the list; the header row read later matches the
            // keys of the appended fields.
            IDCardRecogniseService.CreateExcel(list, new Dictionary<string, string>());
            var service = new IDCardRecogniseService();

            Assert.True(service.AppendData(list, Path.Combine(dir, "Zhang.jpg"), OutputFormatEnum.Excel_JPG, Recognised("张三"), true));
            Assert.True(service.AppendData(list, Path.Combine(dir, "Li.jpg"), OutputFormatEnum.Excel_JPG, Recognised("李四"), true));

            ISheet sheet = ReadSheet(list);
            // Row 0 is the header and LastRowNum is zero-based, so two appended cards give 2.
            Assert.Equal(2, sheet.LastRowNum);
            Assert.Equal(new[] { "姓名", "身份证号码", "Hyperlink" }, new[] { sheet.GetRow(0).GetCell(0).StringCellValue, sheet.GetRow(0).GetCell(1).StringCellValue, sheet.GetRow(0).GetCell(2).StringCellValue });
            Assert.Equal("张三", sheet.GetRow(1).GetCell(0).StringCellValue);
            // The first card's link cell holds a hyperlink to its picture; the second is checked
            // by its text, which is also the picture path.
            Assert.Equal(Path.Combine(dir, "Zhang.jpg"), sheet.GetRow(1).GetCell(2).Hyperlink.Address);
            Assert.Equal("李四", sheet.GetRow(2).GetCell(0).StringCellValue);
            Assert.Equal(Path.Combine(dir, "Li.jpg"), sheet.GetRow(2).GetCell(2).StringCellValue);
        }

        [Fact]
        public void Id_card_list_takes_a_card_after_a_deleted_row_and_reports_a_failed_write()
        {
            string list = Path.Combine(dir, "IDCARD_Gap.xls");
            IDCardRecogniseService.CreateExcel(list, new Dictionary<string, string>());
            var service = new IDCardRecogniseService();
            service.AppendData(list, Path.Combine(dir, "Zhang.jpg"), OutputFormatEnum.Excel_JPG, Recognised("张三"), true);
            service.AppendData(list, Path.Combine(dir, "Li.jpg"), OutputFormatEnum.Excel_JPG, Recognised("李四"), true);
            // A row deleted by hand leaves a gap in the sheet.
            HSSFWorkbook book;
            using (FileStream stream = File.OpenRead(list))
                book = new HSSFWorkbook(stream);
            // Removing row 1 leaves rows 0 and 2, so the sheet's last row stays at 2.
            book.GetSheet(IDCardRecogniseService.ExcelSheet).RemoveRow(book.GetSheet(IDCardRecogniseService.ExcelSheet).GetRow(1));
            using (FileStream stream = File.Create(list))
                book.Write(stream);

            // The new card goes after the last row, at index 3, not into the gap at 1.
            Assert.True(service.AppendData(list, Path.Combine(dir, "Wang.jpg"), OutputFormatEnum.Excel_JPG, Recognised("王五"), true));
            Assert.Equal("王五", ReadSheet(list).GetRow(3).GetCell(0).StringCellValue);
            // A list in a folder that does not exist makes AppendData return false instead of
            // throwing.
            Assert.False(service.AppendData(Path.Combine(dir, "missing", "IDCARD.xls"), Path.Combine(dir, "Zhao.jpg"), OutputFormatEnum.Excel_JPG, Recognised("赵六"), true));
        }

        [Fact]
        public void Id_card_text_list_writes_a_line_per_filled_field_and_the_picture()
        {
            string list = Path.Combine(dir, "IDCARD_3Model.txt");
            var service = new IDCardRecogniseService();

            // No text list exists beforehand; this first append is expected to create it.
            Assert.True(service.AppendData(list, Path.Combine(dir, "Zhang.jpg"), OutputFormatEnum.Text_JPG, Recognised("张三"), true));

            // The file is read as UTF-8 so the non-ASCII field names compare equal.
            string[] lines = File.ReadAllLines(list, Encoding.UTF8);
            // Each card's block opens with a dashed separator, followed by one key:value line per
            // field.
            Assert.StartsWith("-----", lines[0]);
            Assert.Equal(new[] { "姓名:张三", "身份证号码:110101199001011234", "Hyperlink:" + Path.Combine(dir, "Zhang.jpg") }, new[] { lines[1], lines[2], lines[3] });
        }

        [Fact]
        public void Visitor_record_row_lands_in_the_columns_the_history_reads()
        {
            // The row VisitorViewModel.CreateExcelData builds, appended to the monthly list the
            // page first creates empty; VisitorOptionViewModel reads (and renames, column 2) the
            // columns Date, Time, Name, Notes, merged picture.
            string list = Path.Combine(dir, "Visitors_202401.xls");
            string merged = Path.Combine(dir, "V_20240105_93015.jpg");
            IDCardRecogniseService.CreateExcel(list, new Dictionary<string, string>());
            // The four fields leave out the hyperlink key, yet a fifth column titled "Picture
            // Link" still receives the picture.
            var row = new Dictionary<string, string> { { "Date", "2024/1/5" }, { "Time", "09:30:15" }, { "Name", "张三" }, { "Notes", "张三  |  110101199001011234" } };

            Assert.True(new IDCardRecogniseService().AppendData(list, merged, OutputFormatEnum.Excel_JPG, row, true));

            ISheet sheet = ReadSheet(list);
            Assert.Equal("Picture Link", sheet.GetRow(0).GetCell(4).StringCellValue);
            IRow record = sheet.GetRow(1);
            Assert.Equal(new[] { "2024/1/5", "09:30:15", "张三", "张三  |  110101199001011234", merged },
                new[] { record.GetCell(0).StringCellValue, record.GetCell(1).StringCellValue, record.GetCell(2).StringCellValue, record.GetCell(3).StringCellValue, record.GetCell(4).StringCellValue });
            // The picture cell holds the path as text and also as a hyperlink.
            Assert.Equal(merged, record.GetCell(4).Hyperlink.Address);
        }
    }
}
