using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.OCR.ViewModels.SubViewModels;
using SoltaRix.ViewModels;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The OCR window's list, options and export. Its list view model (OCRFolderViewModel) holds
    /// a WPF Visibility, so its adding and removing of items (LoadingFolder, DeleteFile) do not
    /// run here; the listing rule they stand on does.
    /// </summary>
    public class OcrTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SoltaRixOcrTests", Guid.NewGuid().ToString("N"));

        public OcrTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void The_OCR_list_takes_the_folders_pictures_and_PDFs_oldest_first()
        {
            string folder = Path.Combine(Path.GetTempPath(), "SoltaRixOcrTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                DateTime now = DateTime.Now;
                var files = new[] { ("page.JPG", 2), ("scan.pdf", 3), ("notes.txt", 1), ("first.png", 5), ("book.docx", 4) };
                foreach (var (name, hoursAgo) in files)
                {
                    string path = Path.Combine(folder, name);
                    File.WriteAllText(path, name);
                    File.SetLastWriteTime(path, now.AddHours(-hoursAgo));
                }

                MethodInfo list = typeof(OCRFolderViewModelService).GetMethod("ExtractDirectoryInfoamtion", BindingFlags.NonPublic | BindingFlags.Static);
                var listed = (FileInfo[])list.Invoke(null, new object[] { folder });

                Assert.Equal(new[] { "first.png", "scan.pdf", "page.JPG" }, listed.Select(f => f.Name));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void Pictures_handed_over_by_the_folder_view_keep_its_output_format()
        {
            var options = new OptionControlViewModel();

            // As FolderViewModelService.ConvertOCR hands the selected pictures to the OCR window.
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Publish(null, new OCRFolderOpenWindowEventArg
            {
                PathList = new List<FileModel>(),
                OCROutputFormat = OCREnumConvertHelper.ConvertToOCROutPut(OutputFormatEnum.PDF)
            });
            Assert.Equal(OutputFormatEnum.PDF_Searchable, options.SelectOutputFormat.OutputFormatMode);

            // A format the OCR window cannot write leaves the choice as it was.
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Publish(null, new OCRFolderOpenWindowEventArg { OCROutputFormat = OutputFormatEnum.MP4 });
            Assert.Equal(OutputFormatEnum.PDF_Searchable, options.SelectOutputFormat.OutputFormatMode);
        }

        [Fact]
        public void The_OCR_export_stamps_copies_of_its_pictures_while_the_watermark_is_on()
        {
            string page = Picture("page.png", 400, 200);
            byte[] before = File.ReadAllBytes(page);
            var pages = new List<string> { page };
            var watermark = new OCRWatermarkParameterModel();

            // As ExportNoneImageService stamps the pages the OCR window's export hands it.
            Assert.Same(pages, ImageProcessHelper.ToolBar_WaterMark(pages, watermark));

            watermark.IsEnable = true;
            string copy = ImageProcessHelper.ToolBar_WaterMark(pages, watermark).Single();
            Assert.NotEqual(page, copy);
            Assert.Equal(before, File.ReadAllBytes(page));
            using (var stamped = new Bitmap(copy))
            {
                Assert.Equal(new Size(400, 200), stamped.Size);
                // The date and time are stamped in red over the lower right corner.
                bool red = false;
                for (int x = 200; x < 400 && !red; x++)
                    for (int y = 150; y < 200 && !red; y++)
                        red = stamped.GetPixel(x, y).R > 150;
                Assert.True(red);
            }
        }

        private string Picture(string name, int width, int height)
        {
            string path = Path.Combine(dir, name);
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.SteelBlue);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }
    }
}
