/*
 * Tests the folder listing, the image-to-PDF export, the temp-file recovery of a crashed session
 * and the e-mail page's send-on-export, each against files written into a temp directory owned by
 * the test instance. The constructor creates that directory and Dispose removes it with everything
 * in it. xUnit builds a new instance for each test, so every test starts with an empty directory
 * of its own. Private members are reached through reflection, and the e-mail page is built without
 * its constructor. The helpers at the end write the inputs and read back the results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using LanleVel.Controls.EmailManager;
using LanleVel.MVVM.Framework;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using Xunit;

namespace SoltaRix.Tests
{
    /// <summary>
    /// The folder view, export, temp-file recovery and e-mail jobs, in the parts that run without
    /// WPF: the views, the progress windows and the dispatcher calls around them can't run here.
    /// </summary>
    public class FolderTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps each instance's files apart from those of other tests and
        /// runs.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "SoltaRixFolderTests", Guid.NewGuid().ToString("N"));

        public FolderTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            // The delete is recursive because the tests leave subfolders behind, such as Merge and
            // outbox.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void Folder_lists_its_known_files_oldest_first_so_the_newest_is_last()
        {
            // ReLoaded selects the last entry and new captures are appended after it.
            Touch("b.jpg", new DateTime(2024, 1, 3));
            // The files are written out of order, so only a sort by last-write time gives the
            // expected c, a, b.
            Touch("c.pdf", new DateTime(2024, 1, 1));
            Touch("a.docx", new DateTime(2024, 1, 2));
            // Its extension is not one of the listed kinds, so it must be left out even though it
            // is the newest.
            Touch("notes.xyz", new DateTime(2024, 1, 4));

            // The method is private and static and is matched by its exact spelling; if the name
            // changes, GetMethod returns null and Invoke throws.
            MethodInfo extract = typeof(FolderViewModelService).GetMethod("ExtractDirectoryInfoamtion", BindingFlags.NonPublic | BindingFlags.Static);
            var files = (FileInfo[])extract.Invoke(null, new object[] { dir });

            Assert.Equal(new[] { "c.pdf", "a.docx", "b.jpg" }, files.Select(f => f.Name));
        }

        [Fact]
        public void Two_pictures_export_to_a_pdf_of_two_pages_of_their_size()
        {
            // ExportApplictionHelper.ExcuteExport's PDF branch, without the folder-view
            // announcement that follows it (WPF dispatcher).
            string first = Picture("first.png", 200, 100);
            // At 96 dpi each pixel is 0.75 point: 200×100 pixels give a 150×75 page, and 100×300
            // give 75×225.
            string second = Picture("second.png", 100, 300);
            // The out folder does not exist beforehand; the export is still expected to write the
            // file there.
            string pdf = Path.Combine(dir, "out", "export.pdf");

            bool written = PdfTifCreateHelper.PDF_Image_Create(new List<string> { first, second }, pdf,
                ExportApplictionHelper.Instance.SetPDFQuality(CompressionEnum.Standard));

            Assert.True(written);
            using (PdfDocument document = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                Assert.Equal(2, document.PageCount);
                // The last argument is the precision in decimal places, so 150.04 would pass and
                // 150.2 would not.
                Assert.Equal(150, document.Pages[0].Width.Point, 1);
                Assert.Equal(75, document.Pages[0].Height.Point, 1);
                Assert.Equal(75, document.Pages[1].Width.Point, 1);
                Assert.Equal(225, document.Pages[1].Height.Point, 1);
                // The second page's XObject resources must hold exactly one image, reached through
                // an indirect reference.
                PdfDictionary images = document.Pages[1].Resources.Elements.GetDictionary("/XObject");
                PdfDictionary image = (PdfDictionary)((PdfSharp.Pdf.Advanced.PdfReference)images.Elements.Values.Single()).Value;
                // The embedded image keeps its 100×300 pixels, so the Standard quality setting is
                // expected not to resample it.
                Assert.Equal(100, image.Elements.GetInteger("/Width"));
                Assert.Equal(300, image.Elements.GetInteger("/Height"));
            }
        }

        [Fact]
        public void Recovery_reads_back_merge_pages_book_spreads_and_covers_of_a_crashed_session()
        {
            // What RecoverTempFileManager asks IRecoverTempFile for, on a process folder left
            // behind: one merge page, two recorded spreads (one lost a page), two covers.
            string merge = Touch(Path.Combine("Merge", "m1.jpg"), new DateTime(2024, 1, 1));
            string left = Touch("s1_L.jpg", new DateTime(2024, 1, 2));
            string right = Touch("s1_R.jpg", new DateTime(2024, 1, 2));
            // No s2_R.jpg is ever created, although BookPages.txt names it, so this spread is
            // incomplete and only the first spread is expected back.
            string orphan = Touch("s2_L.jpg", new DateTime(2024, 1, 3));
            // cover2 is created before cover1 but with a later write time; the expected order is
            // cover1 then cover2, with cover1 as the left page.
            string back = Touch("cover2.jpg", new DateTime(2024, 1, 5));
            string front = Touch("cover1.jpg", new DateTime(2024, 1, 4));
            // Each line pairs a left page path and a right page path, separated by a bar.
            File.WriteAllLines(Path.Combine(dir, "BookPages.txt"), new[]
            {
                left + "|" + right,
                orphan + "|" + Path.Combine(dir, "s2_R.jpg")
            });
            IRecoverTempFile service = new RecoverTempFileService();

            List<MergePageModel> mergePages = service.ReadMergePageListFormDir(dir);
            List<BookPageModel> spreads = service.ReadBookBasePageFormFiles(dir);
            List<BookSinglePageModel> covers = service.ReadCoverPageFormFiles(dir);

            // Only the file under Merge counts as a merge page; the spread pages and covers in the
            // folder itself must not appear.
            Assert.Equal(new[] { merge }, mergePages.Select(p => p.FileInfo.Path));
            BookPageModel spread = Assert.Single(spreads);
            Assert.Equal(left, spread.LeftPage.FileInfo.Path);
            Assert.Equal(right, spread.RightPage.FileInfo.Path);
            Assert.Equal(new[] { front, back }, covers.Select(c => c.FileInfo.Path));
            Assert.Equal(new[] { BookPageType.Left, BookPageType.Right }, covers.Select(c => c.PageType).ToArray());
        }

        [Fact]
        public void Email_page_mails_the_exported_pdf_of_its_own_export_through_its_mail_program()
        {
            // A PDF export of the e-mail page ends with EndExport publishing the page's GUID; the
            // page subscribed in InitializedCommand sends the file through the mail program
            // SendFunc chose. The page is made without its constructor (its InitModel needs WPF).
            EmailHelper.OutboxFolder = Path.Combine(dir, "outbox");
            string pdf = Touch("MAIL_0001.pdf", DateTime.Now);
            // The two pages have different GUIDs and mail-program keys; a publish for page-guid
            // must reach only the first, and the To line later proves which page sent.
            EmailNavigationViewModel page = Page("page-guid", "Thunderbird");
            EmailNavigationViewModel other = Page("other-guid", "Outlook");

            // A failed export sends nothing.
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Publish("page-guid", new HotKeyEmailExportEventArgs
            {
                IsExportSuccess = false,
                DestPath = pdf
            });
            // Only this successful export may produce a message; the failed one published before
            // it must add none, which the single-file check confirms.
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Publish("page-guid", new HotKeyEmailExportEventArgs
            {
                IsExportSuccess = true,
                DestPath = pdf
            });

            // The send runs on a worker thread, so the test waits for the outbox file instead of
            // reading it at once.
            string message = WaitForSingleFile(EmailHelper.OutboxFolder);
            Assert.Equal(new[] { "To: Thunderbird", "Attachment: " + pdf }, File.ReadAllLines(message));
            // EventAggregator's Instance is shared across tests, so both subscriptions are
            // removed; a delegate to the same method and target compares equal to the subscribed
            // one, which lets -= remove it.
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Event -= Handler(page);
            EventAggregator<HotKeyEmailExportEventArgs>.Instance.Event -= Handler(other);
        }

        #region Helpers

        private string Touch(string name, DateTime lastWrite)
        {
            string path = Path.Combine(dir, name);
            // The parent folder is created first, so names with a subfolder, such as Merge/m1.jpg,
            // work.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, name);
            // The write time is set after the content is written, because writing would update it
            // again.
            File.SetLastWriteTime(path, lastWrite);
            return path;
        }

        /// <summary>
        /// A PNG of 96 dpi, so a page of 0.75 point a pixel.
        /// </summary>
        private string Picture(string name, int width, int height)
        {
            string path = Path.Combine(dir, name);
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                bitmap.SetResolution(96, 96);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    graphics.Clear(Color.SteelBlue);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static EmailNavigationViewModel Page(string guid, string emailKey)
        {
            // GetUninitializedObject skips every constructor and field initializer, so only GUID
            // and _emailKey are set before InitializedCommand subscribes the page.
            var page = (EmailNavigationViewModel)FormatterServices.GetUninitializedObject(typeof(EmailNavigationViewModel));
            page.GUID = guid;
            typeof(EmailNavigationViewModel).GetField("_emailKey", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, emailKey);
            typeof(EmailNavigationViewModel).GetMethod("InitializedCommand", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
            return page;
        }

        private static EventHandler<HotKeyEmailExportEventArgs> Handler(EmailNavigationViewModel page)
        {
            // Binds HotKeyEmailExport by name on the given page, so the result equals the page's
            // own subscription.
            return (EventHandler<HotKeyEmailExportEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<HotKeyEmailExportEventArgs>), page, "HotKeyEmailExport");
        }

        /// <summary>
        /// The page sends on a worker thread; the one message it writes, once written.
        /// </summary>
        private static string WaitForSingleFile(string folder)
        {
            // Polls up to 100 times, 50 ms apart (about 5 seconds), until the folder exists and
            // holds a file.
            for (int i = 0; i < 100 && !(Directory.Exists(folder) && Directory.GetFiles(folder).Length > 0); i++)
                Thread.Sleep(50);
            // The extra 200 ms gives a second, unwanted message time to appear before
            // Assert.Single checks that there is exactly one.
            Thread.Sleep(200);
            return Assert.Single(Directory.GetFiles(folder));
        }

        #endregion
    }
}
