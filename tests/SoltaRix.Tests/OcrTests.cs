using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Models.TempFile;
using SoltaRix.OCR.Enums;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.ViewModels;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The OCR window's list and options. Its list view model (OCRFolderViewModel) holds a WPF
    /// Visibility, so its adding and removing of items (LoadingFolder, DeleteFile) do not run
    /// here; the listing rule they stand on does.
    /// </summary>
    public class OcrTests
    {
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
    }
}
