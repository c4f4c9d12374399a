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
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using Xunit;
using WpfPoint = System.Windows.Point;
using WpfSize = System.Windows.Size;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The OCR window's list, picture pane, options and export. Its list view model
    /// (OCRFolderViewModel) holds a WPF Visibility, so its adding and removing of items
    /// (LoadingFolder, DeleteFile, the pane's manual cropping) do not run here; the listing rule
    /// they stand on does. The pane's mouse frame is drawn through its own frame methods.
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
            // The pane of each test lets go of its picture, so later tool bar events find none.
            EventAggregator<OCRSelectFolderPreviewChangedEventArg>.Instance.Publish(null, new OCRSelectFolderPreviewChangedEventArg());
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
        public void The_pane_shows_the_lists_picture_and_follows_the_tool_bar()
        {
            string page = Picture("page.png", 200, 100);
            var pane = new ImagePreviewViewModel();
            var file = new OCRFolderPreviewModel { Path = page, Name = "page.png" };

            // As OCRFolderViewModel.CurrentFile announces the list's current picture.
            EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(null, new OCRFolderSelectedChangedEventArg { CurrentFile = file });
            Assert.Equal(page, pane.ImagePath);

            // Turned into the tool bar's temp picture, which the list's item takes; its file stays.
            OCRToolBarViewModelService.RightRotate(null);
            Assert.NotEqual(page, pane.ImagePath);
            Assert.Equal(pane.ImagePath, file.Path);
            Assert.Equal(new Size(100, 200), SizeOf(pane.ImagePath));
            Assert.Equal(new Size(200, 100), SizeOf(page));

            OCRToolBarViewModelService.ZoomOut(null);
            Assert.Equal(1.25, pane.Scale, 3);
            EventAggregator<OCROriginalEventArg>.Instance.Publish(null, new OCROriginalEventArg { ViewMode = ViewMode.Original });
            Assert.Equal(ViewMode.Original, pane.ViewMode);
            Assert.Equal(1, pane.Scale);

            // Another folder chosen: nothing is shown until its list chooses a picture.
            EventAggregator<OCRSelectFolderPreviewChangedEventArg>.Instance.Publish(null, new OCRSelectFolderPreviewChangedEventArg());
            Assert.Null(pane.ImagePath);
        }

        [Fact]
        public void Area_recognition_gives_the_export_the_frame_drawn_on_the_picture_cut_to_the_picture()
        {
            var pane = new ImagePreviewViewModel();
            EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(null, new OCRFolderSelectedChangedEventArg
            {
                CurrentFile = new OCRFolderPreviewModel { Path = Picture("page.png", 200, 100), Name = "page.png" }
            });
            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(null, new OCRRectRecogCheckedEventArg { IsChecked = true });
            Assert.Null(pane.CutArea());

            // The picture is shown at half its size; the frame is dragged past its lower right corner.
            Invoke(pane, "BeginFrame", new WpfPoint(10, 5));
            Invoke(pane, "DragFrame", new WpfPoint(120, 60));
            Invoke(pane, "EndFrame", new WpfPoint(120, 60), new WpfSize(100, 50));
            Assert.Equal(new System.Windows.Rect(10, 5, 110, 55), pane.Frame);
            Assert.Equal(new Size(180, 90), SizeOf(pane.CutArea()));

            EventAggregator<OCRRectRecogCheckedEventArg>.Instance.Publish(null, new OCRRectRecogCheckedEventArg { IsChecked = false });
            Assert.Null(pane.CutArea());
            Assert.Equal(0, pane.Frame.Width);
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

        private static Size SizeOf(string path)
        {
            using (var bitmap = new Bitmap(new MemoryStream(File.ReadAllBytes(path))))
                return bitmap.Size;
        }

        private static object Invoke(object target, string method, params object[] arguments)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, arguments);
        }
    }
}
