/*
 * Tests the barcode page's Excel list writer and the book page's export order, using files in a
 * new temporary folder for each test. The barcode tests write an .xls through BarcodeExcelService
 * and read it back with NPOI's HSSFWorkbook to check the title row and each data row. The book
 * tests build page lists and compare what BookExportService.BookExport returns for each
 * ExportType; one set of pages is named through PathHelper.GetBookTempFilePath. The last test
 * passes covers through BookNavigtionViewModelService.AddCoversToExportList, using a
 * TempFileViewModel made without running its constructor.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.TempFileView;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The barcode page's Excel list and the book page's export list and order. The pages themselves
    /// (capture, recognition, the export dialog) need WPF and the camera SDK.
    /// </summary>
    public class BarcodeBookTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance, and xUnit makes a new instance for every test, so no two
        /// tests share a folder or a list file.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "BarcodeBookTests_" + Guid.NewGuid().ToString("N"));

        // The English titles the barcode page gives its list (BarcodeNavigationViewModelService).
        private static readonly List<string> Titles = new List<string> { "Barcode Value", "Image File", "Hyperlink", "Date", "Time" };

        public BarcodeBookTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete is recursive, so it removes the .xls, and anything else a test wrote,
            // along with the folder.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Barcode_list_gets_the_title_row_then_one_row_per_code()
        {
            var excel = new BarcodeExcelService();
            string list = Path.Combine(dir, "Barcode_List.xls");
            string image = Path.Combine(dir, "6901234567892.jpg");

            // CreateExcel has to run first, because the next test shows that AppendExcel returns
            // false on a file that does not exist.
            Assert.True(excel.CreateExcel(list, "BarcodeSheet", Titles));
            Assert.True(excel.AppendExcel(list, "6901234567892", image, "BarcodeSheet", Titles));
            Assert.True(excel.AppendExcel(list, "http://example.org/a", string.Empty, "BarcodeSheet", Titles));

            ISheet sheet;
            using (FileStream stream = File.OpenRead(list))
                sheet = new HSSFWorkbook(stream).GetSheet("BarcodeSheet");
            // LastRowNum counts from zero, so 2 means row 0 (the titles) plus rows 1 and 2, one
            // for each appended code and nothing more.
            Assert.Equal(2, sheet.LastRowNum);
            for (int i = 0; i < Titles.Count; i++)
                Assert.Equal(Titles[i], sheet.GetRow(0).GetCell(i).StringCellValue);

            IRow first = sheet.GetRow(1);
            Assert.Equal("6901234567892", first.GetCell(0).StringCellValue);
            // The file column holds only the file name, while the link in the next column keeps
            // the full path that was passed in.
            Assert.Equal("6901234567892.jpg", first.GetCell(1).StringCellValue);
            Assert.Equal(image, first.GetCell(2).Hyperlink.Address);
            // The date cell reads back as the moment of the append; the five-minute window leaves
            // room for a slow run.
            Assert.InRange(first.GetCell(3).DateCellValue.Value, DateTime.Now.AddMinutes(-5), DateTime.Now);
            // The time column is checked by its display format, not by its value.
            Assert.Equal("hh:mm:ss", first.GetCell(4).CellStyle.GetDataFormatString());

            // A code without an image leaves the file and link columns empty.
            IRow second = sheet.GetRow(2);
            Assert.Equal("http://example.org/a", second.GetCell(0).StringCellValue);
            // NPOI's GetCell gives null for a cell that was never created, so these columns are
            // left out rather than written as empty text.
            Assert.Null(second.GetCell(1));
            Assert.Null(second.GetCell(2));
            // The date column is still written, as a number, which is how Excel stores dates.
            Assert.Equal(CellType.Numeric, second.GetCell(3).CellType);
        }

        [Fact]
        public void Barcode_list_that_does_not_exist_is_reported_and_not_appended_to()
        {
            var excel = new BarcodeExcelService();
            string missing = Path.Combine(dir, "Barcode_List.xls");

            Assert.False(excel.ExcelIsExist(missing));
            Assert.False(excel.AppendExcel(missing, "123", string.Empty, "BarcodeSheet", Titles));
            // A failed append must not create the file as a side effect.
            Assert.False(File.Exists(missing));
        }

        [Fact]
        public void Book_odd_and_even_export_take_the_left_and_the_right_pages()
        {
            // Two spreads, their pages named as the book page names the split halves.
            List<string> pages = new List<string>();
            foreach (string spread in new[] { "spread1.jpg", "spread2.jpg" })
            {
                string src = Path.Combine(dir, spread);
                // Each spread adds two entries, the true call first; by the test's name and the
                // asserts, even list positions are left pages and odd ones are right pages.
                pages.Add(PathHelper.GetBookTempFilePath(src, true, true, false));
                pages.Add(PathHelper.GetBookTempFilePath(src, false, true, false));
            }
            var export = new BookExportService();

            // Counting from one, list items 1 and 3 are the odd pages and items 2 and 4 the even
            // ones: two spreads give two pages of each.
            Assert.Equal(new[] { pages[0], pages[2] }, export.BookExport(ExportType.OddOnly, pages, 75));
            Assert.Equal(new[] { pages[1], pages[3] }, export.BookExport(ExportType.EvenOnly, pages, 75));
        }

        [Fact]
        public void Book_export_without_combining_keeps_or_swaps_each_pair_and_drops_gaps()
        {
            // Two pairs: (a_Left, a_Right) and (b_Left, empty), where the empty string stands for
            // a missing half.
            List<string> pages = new List<string> { "a_Left.jpg", "a_Right.jpg", "b_Left.jpg", string.Empty };
            var export = new BookExportService();

            // NotCombineFlipRight keeps the order and drops the empty fourth entry.
            Assert.Equal(new[] { "a_Left.jpg", "a_Right.jpg", "b_Left.jpg" }, export.BookExport(ExportType.NotCombineFlipRight, pages, 75));
            // NotCombine swaps each pair, so a_Right comes first and b_Left's empty partner moves
            // ahead of it and stays in the list.
            Assert.Equal(new[] { "a_Right.jpg", "a_Left.jpg", string.Empty, "b_Left.jpg" }, export.BookExport(ExportType.NotCombine, pages, 75));
        }

        [Fact]
        public void Book_export_list_takes_the_strips_ready_ticked_covers()
        {
            // The strip's own constructor makes page lists of WPF types, which Mono lacks.
            var strip = (TempFileViewModel)FormatterServices.GetUninitializedObject(typeof(TempFileViewModel));
            // GetUninitializedObject leaves every field at its default, so the tick and both
            // covers must be set by hand.
            strip.CoverExportIsChecked = true;
            strip.LeftCover = new BookSinglePageModel { PageType = BookPageType.Left, FileInfo = new FileModel { Path = "front.jpg" } };
            strip.RightCover = new BookSinglePageModel { PageType = BookPageType.Right, FileInfo = new FileModel { Path = "back.jpg" } };
            List<string> spread = new List<string> { "a_Left.jpg", "a_Right.jpg" };

            // Not combined, each cover is a page of its own pair; combined, the two make one.
            List<string> pages = new List<string>(spread);
            BookNavigtionViewModelService.AddCoversToExportList(ExportType.NotCombineFlipRight, pages, strip);
            // BookExport returns the two covers ahead of the spread.
            Assert.Equal(new[] { "front.jpg", "back.jpg", "a_Left.jpg", "a_Right.jpg" }, new BookExportService().BookExport(ExportType.NotCombineFlipRight, pages, 75));
            List<string> combined = new List<string>(spread);
            BookNavigtionViewModelService.AddCoversToExportList(ExportType.Combine, combined, strip);
            // With Combine, the list itself already has the covers at its front after
            // AddCoversToExportList.
            Assert.Equal(new[] { "front.jpg", "back.jpg", "a_Left.jpg", "a_Right.jpg" }, combined);

            // A cover in processing, the empty slot's placeholder and unticked covers stay out.
            strip.LeftCover.IsProcessing = true;
            // The right cover now carries the placeholder path that marks an empty slot.
            strip.RightCover.FileInfo.Path = ShopConsts.BookCover;
            pages = new List<string>(spread);
            BookNavigtionViewModelService.AddCoversToExportList(ExportType.OddOnly, pages, strip);
            // With the left cover processing and the right one a placeholder, OddOnly adds
            // nothing.
            Assert.Equal(spread, pages);
            strip.LeftCover.IsProcessing = false;
            strip.CoverExportIsChecked = false;
            BookNavigtionViewModelService.AddCoversToExportList(ExportType.Combine, pages, strip);
            // The left cover is ready again, but with the box unticked, Combine adds nothing
            // either.
            Assert.Equal(spread, pages);
        }
    }
}
