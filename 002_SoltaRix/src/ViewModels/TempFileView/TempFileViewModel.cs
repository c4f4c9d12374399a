/*
 * Keeps the strip of captured, not yet exported pages for whichever navigation page is selected,
 * taking over that page's own TempFileParameterModel on each navigation change. Capture events for
 * multi scans, book page pairs and covers arrive through EventAggregator and are applied inside
 * ApplicationHelper.Invoke, to the strip of the page that sent them. Clear and DeletePage remove
 * pages that are not still processing, collect their file paths, and point the current item at the
 * last page left. PublishDelete then announces those paths before deleting the files. The two
 * covers are held by this view model itself, not by a page's parameter object.
 */
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.FolderView;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.NavigationBar;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace SoltaRix.ViewModels.TempFileView
{
    /// <summary>
    /// The strip of captured pages of the current page (multiple scans, merged pages, book pages
    /// and covers) waiting to be exported, with its buttons.
    /// </summary>
    public class TempFileViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Replaced by the selected page's own object on each navigation change; until then the
        /// strip shows this empty one.
        /// </summary>
        private TempFileParameterModel tempFileParameter = new TempFileParameterModel();
        /// <summary>
        /// Both covers start as the placeholder picture and, being fields here, stay the same when
        /// the user switches pages.
        /// </summary>
        private BookSinglePageModel leftCover = CreateCover(BookPageType.Left);
        private BookSinglePageModel rightCover = CreateCover(BookPageType.Right);
        /// <summary>
        /// Starts checked, so covers are exported unless the user unchecks them or SelectNone runs.
        /// </summary>
        private bool coverExportIsChecked = true;
        private bool isBook;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The current page's strip; the page's own parameter object.
        /// </summary>
        public TempFileParameterModel TempFileParameter
        {
            get { return tempFileParameter; }
            set
            {
                tempFileParameter = value;
                RaisePropertyChanged("TempFileParameter");
            }
        }

        /// <summary>
        /// The front cover of a book.
        /// </summary>
        public BookSinglePageModel LeftCover
        {
            get { return leftCover; }
            set
            {
                leftCover = value;
                RaisePropertyChanged("LeftCover");
            }
        }

        /// <summary>
        /// The back cover of a book.
        /// </summary>
        public BookSinglePageModel RightCover
        {
            get { return rightCover; }
            set
            {
                rightCover = value;
                RaisePropertyChanged("RightCover");
            }
        }

        /// <summary>
        /// Whether the covers are exported with the book.
        /// </summary>
        public bool CoverExportIsChecked
        {
            get { return coverExportIsChecked; }
            set
            {
                coverExportIsChecked = value;
                RaisePropertyChanged("CoverExportIsChecked");
            }
        }

        /// <summary>
        /// Whether the strip is the book page's; only it shows the cover slots.
        /// </summary>
        public bool IsBook
        {
            get { return isBook; }
            set
            {
                isBook = value;
                RaisePropertyChanged("IsBook");
            }
        }

        public ICommand SelectAllCommand { get; set; }

        public ICommand SelectNoneCommand { get; set; }

        public ICommand ClearCommand { get; set; }

        public ICommand CaptureCommand { get; set; }

        public ICommand DeletePageCommand { get; set; }

        public ICommand CoverCaptureCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            // Both commands ignore their parameter and only pass a fixed true or false to
            // SetExportChecked.
            SelectAllCommand = new DelegateCommand<EventCommandParameter>(p => SetExportChecked(true));
            SelectNoneCommand = new DelegateCommand<EventCommandParameter>(p => SetExportChecked(false));
            ClearCommand = new DelegateCommand<EventCommandParameter>(Clear);
            // The command carries no data; the capture itself is left to whatever subscribes to
            // TempFileScanCaptureEventArg.
            CaptureCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<TempFileScanCaptureEventArg>.Instance.Publish(this, new TempFileScanCaptureEventArg()));
            DeletePageCommand = new DelegateCommand<EventCommandParameter>(DeletePage);
            // The book page captures the clicked cover next.
            CoverCaptureCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<BookCaptureModeChangedEventArg>.Instance.Publish(this, new BookCaptureModeChangedEventArg { BookCaptureMode = BookCaptureModeEnum.Cover, PageType = (BookPageType)p.Parameter }));

            // Subscribed once, when the commands are built; each handler below changes the bound
            // collections and covers inside ApplicationHelper.Invoke.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += NavigationSelectionChanged;
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Event += TempFileCollectionChanged;
            EventAggregator<TempFileBookCollectionChangedEventArg>.Instance.Event += TempFileBookCollectionChanged;
            EventAggregator<TemFileBookCoverCaptureEventArg>.Instance.Event += BookCoverCapture;
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// An empty cover showing the placeholder picture.
        /// </summary>
        private static BookSinglePageModel CreateCover(BookPageType pageType)
        {
            // IsProcessing is left at its default, so Clear treats a fresh placeholder as
            // finished.
            return new BookSinglePageModel
            {
                PageType = pageType,
                FileInfo = new FileModel { Path = ShopConsts.BookCover }
            };
        }

        /// <summary>
        /// The strip shows the new page's own pages.
        /// </summary>
        private void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            // The reference itself is kept, not a copy, so pages captured while this page is shown
            // go straight into its own object.
            TempFileParameter = e.TempFileParameter;
            // Only the book page's strip shows the cover slots.
            IsBook = e.Navigation == NavigationEnum.Book;
        }

        /// <summary>
        /// The strip of the page that sent it (the current one when no page did).
        /// </summary>
        private TempFileParameterModel GetTarget(object sender)
        {
            // A sender that is not a navigation view model, including null, falls back to the
            // strip currently shown. For example, a book page capturing while another page is
            // shown still adds to the book page's strip.
            var navigation = sender as BaseNavigationViewModel;
            return navigation != null ? navigation.TempFileParameter : TempFileParameter;
        }

        /// <summary>
        /// A page of a multiple scan was captured, or the strip is to be emptied with its files.
        /// </summary>
        private void TempFileCollectionChanged(object sender, TempFileCollectionChangedEventArgs e)
        {
            TempFileParameterModel target = GetTarget(sender);
            ApplicationHelper.Invoke(() =>
            {
                // DeleteAll ignores e.FileModel: it deletes each file, empties the list and clears
                // the current file.
                if (e.Operation == OperationType.DeleteAll)
                {
                    foreach (MultiPageModel page in target.MultiFileCollection)
                        FileHelper.DeleteFile(page.FileInfo.Path);
                    target.MultiFileCollection.Clear();
                    target.MultiCurrentFile = null;
                    return;
                }
                // Any other operation appends the page and makes it current.
                target.MultiFileCollection.Add(e.FileModel);
                target.MultiCurrentFile = e.FileModel;
            });
        }

        /// <summary>
        /// A book page pair was captured.
        /// </summary>
        private void TempFileBookCollectionChanged(object sender, TempFileBookCollectionChangedEventArg e)
        {
            TempFileParameterModel target = GetTarget(sender);
            ApplicationHelper.Invoke(() =>
            {
                // Only the newest pair stays BeamChecked: every existing pair is unchecked before
                // the new one is set.
                foreach (BookPageModel page in target.BookPageCollection)
                    page.BeamChecked = false;
                e.BookPage.BeamChecked = true;
                target.BookPageCollection.Add(e.BookPage);
                target.CurrentBookPage = e.BookPage;
            });
        }

        /// <summary>
        /// A cover was captured; the file of the cover it replaces is deleted.
        /// </summary>
        private void BookCoverCapture(object sender, TemFileBookCoverCaptureEventArg e)
        {
            ApplicationHelper.Invoke(() =>
            {
                // The cover's PageType picks the slot: Left replaces LeftCover, and any other
                // value replaces RightCover.
                BookSinglePageModel replaced = e.FileModel.PageType == BookPageType.Left ? LeftCover : RightCover;
                FileHelper.DeleteFile(replaced.FileInfo.Path);
                if (e.FileModel.PageType == BookPageType.Left)
                    LeftCover = e.FileModel;
                else
                    RightCover = e.FileModel;
            });
        }

        /// <summary>
        /// Checks or unchecks every page (and the covers) for export.
        /// </summary>
        private void SetExportChecked(bool isChecked)
        {
            // Acts only on the strip shown now; the covers share the single CoverExportIsChecked
            // flag.
            foreach (MultiPageModel page in TempFileParameter.MultiFileCollection)
                page.IsExportChecked = isChecked;
            foreach (BookPageModel page in TempFileParameter.BookPageCollection)
                page.IsExportChecked = isChecked;
            CoverExportIsChecked = isChecked;
        }

        /// <summary>
        /// Removes every finished page from the strip, with its file, and from the pages waiting to
        /// be processed.
        /// </summary>
        private void Clear(EventCommandParameter parameter)
        {
            List<string> paths = new List<string>();
            // ToList takes a snapshot, because removing from the collection while enumerating it
            // would throw; pages still processing are skipped and stay.
            foreach (MultiPageModel page in TempFileParameter.MultiFileCollection.Where(p => !p.IsProcessing).ToList())
            {
                AddPath(paths, page);
                TempFileParameter.MultiFileCollection.Remove(page);
            }
            foreach (BookPageModel page in TempFileParameter.BookPageCollection.ToList())
            {
                // A pair stays if either side is processing; a null side counts as finished.
                if ((page.LeftPage != null && page.LeftPage.IsProcessing) || (page.RightPage != null && page.RightPage.IsProcessing))
                    continue;
                AddPath(paths, page.LeftPage);
                AddPath(paths, page.RightPage);
                TempFileParameter.BookPageCollection.Remove(page);
            }
            // Each current pointer moves to the last page left, or to null when none is.
            TempFileParameter.MultiCurrentFile = TempFileParameter.MultiFileCollection.LastOrDefault();
            TempFileParameter.CurrentBookPage = TempFileParameter.BookPageCollection.LastOrDefault();
            // Each cover is deleted and reset to the placeholder unless it is still processing.
            if (!LeftCover.IsProcessing)
            {
                FileHelper.DeleteFile(LeftCover.FileInfo.Path);
                LeftCover = CreateCover(BookPageType.Left);
            }
            if (!RightCover.IsProcessing)
            {
                FileHelper.DeleteFile(RightCover.FileInfo.Path);
                RightCover = CreateCover(BookPageType.Right);
            }
            // Only page paths are announced here; the cover files were deleted directly above
            // without an event.
            PublishDelete(paths);
        }

        /// <summary>
        /// Removes the page clicked from the strip, with its file.
        /// </summary>
        private void DeletePage(EventCommandParameter parameter)
        {
            object page = parameter.Parameter;
            List<string> paths = new List<string>();
            var multiPage = page as MultiPageModel;
            var bookPage = page as BookPageModel;
            // A multi page still processing is kept, and then paths stays empty, so nothing is
            // published.
            if (multiPage != null && !multiPage.IsProcessing)
            {
                AddPath(paths, multiPage);
                TempFileParameter.MultiFileCollection.Remove(multiPage);
                // The current page becomes the last one, not a neighbour of the deleted page:
                // deleting the 2nd of 3 makes the 3rd current.
                TempFileParameter.MultiCurrentFile = TempFileParameter.MultiFileCollection.LastOrDefault();
            }
            else if (bookPage != null)
            {
                // Either side of the pair may be null; AddPath skips it.
                AddPath(paths, bookPage.LeftPage);
                AddPath(paths, bookPage.RightPage);
                TempFileParameter.BookPageCollection.Remove(bookPage);
                TempFileParameter.CurrentBookPage = TempFileParameter.BookPageCollection.LastOrDefault();
            }
            PublishDelete(paths);
        }

        private static void AddPath(List<string> paths, BasePageModel page)
        {
            // Skips a null page, a null FileInfo and an empty path, so only real paths are
            // announced and deleted.
            if (page != null && page.FileInfo != null && !string.IsNullOrEmpty(page.FileInfo.Path))
                paths.Add(page.FileInfo.Path);
        }

        private void PublishDelete(List<string> paths)
        {
            // With nothing removed there is no log entry and no event.
            if (paths.Count == 0)
                return;
            LogHelper.LogInfo("Temp pages removed:" + paths.Count);
            // Subscribers receive the paths before FileHelper.DeleteFile runs on them.
            EventAggregator<TempFileDeleteImageEventArg>.Instance.Publish(this, new TempFileDeleteImageEventArg { DeletePath = paths });
            // Each announced path is then deleted in list order.
            paths.ForEach(FileHelper.DeleteFile);
        }

        #endregion Methods
    }
}
