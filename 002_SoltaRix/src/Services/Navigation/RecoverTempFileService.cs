/*
 * Rebuilds the temp page lists after a restart from the image files left on disk, and keeps the
 * text record of book spreads up to date as spreads are processed. Each read method lists a
 * folder's images oldest first, wraps each one in a page model and publishes progress after each
 * file. The book record is state shared by every instance and guarded by one static lock. A write
 * reads the record, drops the line with the same left path, appends the new spread and rewrites
 * the whole file. Covers are the book images the record does not name, so a spread counts as a
 * cover until it has been written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Models.TempFile;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Reads the temp lists back from the process directory of each navigation
    /// (PathHelper.GetProcessDirByNavigationEnum): its images are the multi pages, the images of
    /// its "Merge" folder the merge pages. Book spreads are recorded in "BookPages.txt" of the
    /// book directory, one "left|right" line a spread; the other book images are the covers.
    /// </summary>
    public class RecoverTempFileService : IRecoverTempFile
    {
        #region Fields
        private const string BookRecordName = "BookPages.txt";
        private const string MergeFolderName = "Merge";
        private const char PathSeparator = '|';
        /// <summary>
        /// Extensions are compared after ToLowerInvariant, so ".JPG" matches but ".tiff" does not.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".tif" };
        /// <summary>
        /// ReadRecord takes this lock too. C# locks are reentrant, so calling it inside the lock in
        /// WriteBookBasePageToFiles does not block on the same thread.
        /// </summary>
        private static readonly object recordLock = new object();
        #endregion

        #region IRecoverTempFile
        public bool IsHaveTempFiles(NavigationEnum navigation)
        {
            string dir = PathHelper.GetProcessDirByNavigationEnum(navigation);
            // The Merge folder is checked on its own because GetImages lists only files directly
            // in a folder, not in its subfolders.
            return GetImages(dir).Count > 0 || GetImages(Path.Combine(dir, MergeFolderName)).Count > 0;
        }

        public List<MultiPageModel> ReadMultiPageListFormDir(string dirIndex)
        {
            List<MultiPageModel> pages = new List<MultiPageModel>();
            List<string> images = GetImages(dirIndex);
            foreach (string path in images)
            {
                MultiPageModel page = MultiPageFactory.CreateMultiPageWithExport();
                page.FileInfo.Path = path;
                page.IsEnabled = true;
                pages.Add(page);
                // Published after each page, so three images give "1 / 3", "2 / 3" and "3 / 3".
                ReportProgress(pages.Count, images.Count);
            }
            return pages;
        }

        public List<MergePageModel> ReadMergePageListFormDir(string dirIndex)
        {
            List<MergePageModel> pages = new List<MergePageModel>();
            List<string> images = GetImages(Path.Combine(dirIndex, MergeFolderName));
            foreach (string path in images)
            {
                MergePageModel page = MergePageFactory.CreateMergePage();
                page.FileInfo.Path = path;
                pages.Add(page);
                ReportProgress(pages.Count, images.Count);
            }
            return pages;
        }

        /// <summary>
        /// Spreads of the record whose two images still exist, in capture order.
        /// </summary>
        public List<BookPageModel> ReadBookBasePageFormFiles(string dirIndex)
        {
            List<BookPageModel> pages = new List<BookPageModel>();
            foreach (string[] spread in ReadRecord(dirIndex))
            {
                // A spread whose image is gone is left out of the result, but its line stays in
                // the record file.
                if (!File.Exists(spread[0]) || !File.Exists(spread[1]))
                    continue;
                pages.Add(new BookPageModel()
                {
                    LeftPage = CreateSinglePage(spread[0], BookPageType.Left),
                    RightPage = CreateSinglePage(spread[1], BookPageType.Right),
                    IsExportChecked = true
                });
            }
            return pages;
        }

        /// <summary>
        /// Book images that belong to no recorded spread, oldest first: the front cover, then
        /// the back cover.
        /// </summary>
        public List<BookSinglePageModel> ReadCoverPageFormFiles(string dirIndex)
        {
            // GetImages returns full names, so the record's paths are normalised with GetFullPath
            // and compared ignoring case; otherwise a relative path in the record would never
            // match.
            HashSet<string> spreadPaths = new HashSet<string>(ReadRecord(dirIndex).SelectMany(s => s).Select(Path.GetFullPath), StringComparer.OrdinalIgnoreCase);
            List<BookSinglePageModel> covers = new List<BookSinglePageModel>();
            foreach (string path in GetImages(dirIndex).Where(p => !spreadPaths.Contains(p)))
            {
                // The first leftover image is Left and every later one Right, so three leftovers
                // give Left, Right, Right.
                covers.Add(CreateSinglePage(path, covers.Count == 0 ? BookPageType.Left : BookPageType.Right));
            }
            return covers;
        }

        /// <summary>
        /// Records a processed spread; a spread written again replaces its line.
        /// </summary>
        public void WriteBookBasePageToFiles(BookPageModel pageModel)
        {
            try
            {
                string leftPath = pageModel.LeftPage.FileInfo.Path;
                string rightPath = pageModel.RightPage.FileInfo.Path;
                string dir = PathHelper.GetProcessDirByNavigationEnum(NavigationEnum.Book);
                lock (recordLock)
                {
                    Directory.CreateDirectory(dir);
                    // Lines are matched on the left path only, ignoring case. Re-recording the
                    // same left image with a new right one replaces the old line. The paths are
                    // compared raw here, not through GetFullPath.
                    List<string[]> spreads = ReadRecord(dir).Where(s => !string.Equals(s[0], leftPath, StringComparison.OrdinalIgnoreCase)).ToList();
                    spreads.Add(new[] { leftPath, rightPath });
                    // A path containing the '|' separator splits into more than two parts, and
                    // ReadRecord then skips that line.
                    File.WriteAllLines(Path.Combine(dir, BookRecordName), spreads.Select(s => s[0] + PathSeparator + s[1]), Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null page or file, is logged and not rethrown, so the
                // caller never sees it.
                LogHelper.LogError(ex);
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// The progress window of RecoverTempFileManager shows "done / total" of the folder read.
        /// </summary>
        private static void ReportProgress(int done, int total)
        {
            // Published with a null sender. The text counts files in the folder being read, not
            // pages across all lists.
            EventAggregator<TempFileLoadingProcessEventArg>.Instance.Publish(null, new TempFileLoadingProcessEventArg { ProcessText = done + " / " + total });
        }

        /// <summary>
        /// Image files directly in the folder, oldest first; none when it does not exist.
        /// </summary>
        private static List<string> GetImages(string dir)
        {
            if (!Directory.Exists(dir))
                return new List<string>();
            return new DirectoryInfo(dir).GetFiles()
                .Where(f => ImageExtensions.Contains(f.Extension.ToLowerInvariant()))
                .OrderBy(f => f.LastWriteTime)
                .Select(f => f.FullName)
                .ToList();
        }

        private static List<string[]> ReadRecord(string dir)
        {
            string recordPath = Path.Combine(dir, BookRecordName);
            lock (recordLock)
            {
                if (!File.Exists(recordPath))
                    return new List<string[]>();
                // Lines that do not split into exactly two parts, such as blank lines, are
                // skipped.
                return File.ReadAllLines(recordPath, Encoding.UTF8)
                    .Select(l => l.Split(PathSeparator))
                    .Where(s => s.Length == 2)
                    .ToList();
            }
        }

        private static BookSinglePageModel CreateSinglePage(string path, BookPageType pageType)
        {
            // Recovered pages are marked as already processed and enabled, so they can be used at
            // once without reprocessing.
            return new BookSinglePageModel()
            {
                FileInfo = new FileModel()
                {
                    Path = path,
                    ModelType = 1
                },
                IsEnabled = true,
                IsProcessing = false,
                IsProcessComplate = true,
                PageType = pageType
            };
        }
        #endregion
    }
}
