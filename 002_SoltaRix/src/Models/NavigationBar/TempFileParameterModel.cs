/*
 * Holds the view state of a navigation's temporary page strip: three page lists for the multi,
 * merge and book modes, each paired with its selected page, plus the merge preview paths and flags
 * and the button texts and states. Every setter stores the value and then raises PropertyChanged
 * with the property name as a literal string, so bound views refresh, and it fires even when the
 * value has not changed. The lists start empty rather than null. Swapping a whole list notifies
 * through its property, while adding or removing pages notifies through the list itself.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using System.Collections.ObjectModel;

namespace SoltaRix.Models.NavigationBar
{
    /// <summary>
    /// The temporary strip of a navigation: its pages by scan mode, the page shown and the texts
    /// and states of its buttons.
    /// </summary>
    public class TempFileParameterModel : ObservableObject
    {
        /// <summary>
        /// The navigation options this strip belongs to; null until assigned.
        /// </summary>
        private NavigationParameterModel navigationParameter;

        public NavigationParameterModel NavigationParameter
        {
            get { return navigationParameter; }
            set
            {
                navigationParameter = value;
                // The literal must match the property name, or bindings keep showing the old value
                // after a rename.
                RaisePropertyChanged("NavigationParameter");
            }
        }

        private ObservableCollection<MultiPageModel> multiFileCollection = new ObservableCollection<MultiPageModel>();

        public ObservableCollection<MultiPageModel> MultiFileCollection
        {
            get { return multiFileCollection; }
            set
            {
                multiFileCollection = value;
                RaisePropertyChanged("MultiFileCollection");
            }
        }

        /// <summary>
        /// Kept apart from MultiFileCollection, so replacing or clearing that list leaves this
        /// selection as it was; it has to be reset separately when needed.
        /// </summary>
        private MultiPageModel multiCurrentFile;

        public MultiPageModel MultiCurrentFile
        {
            get { return multiCurrentFile; }
            set
            {
                multiCurrentFile = value;
                RaisePropertyChanged("MultiCurrentFile");
            }
        }

        private ObservableCollection<MergePageModel> mergeFileCollection = new ObservableCollection<MergePageModel>();

        public ObservableCollection<MergePageModel> MergeFileCollection
        {
            get { return mergeFileCollection; }
            set
            {
                mergeFileCollection = value;
                RaisePropertyChanged("MergeFileCollection");
            }
        }

        /// <summary>
        /// Like MultiCurrentFile, it is independent of its list and null until a merge page is
        /// selected.
        /// </summary>
        private MergePageModel mergeCurrentFile;

        public MergePageModel MergeCurrentFile
        {
            get { return mergeCurrentFile; }
            set
            {
                mergeCurrentFile = value;
                RaisePropertyChanged("MergeCurrentFile");
            }
        }

        private ObservableCollection<BookPageModel> bookPageCollection = new ObservableCollection<BookPageModel>();

        public ObservableCollection<BookPageModel> BookPageCollection
        {
            get { return bookPageCollection; }
            set
            {
                bookPageCollection = value;
                RaisePropertyChanged("BookPageCollection");
            }
        }

        /// <summary>
        /// The same pattern applies to book pages: the selection is not tied to BookPageCollection.
        /// </summary>
        private BookPageModel currentBookPage;

        public BookPageModel CurrentBookPage
        {
            get { return currentBookPage; }
            set
            {
                currentBookPage = value;
                RaisePropertyChanged("CurrentBookPage");
            }
        }

        /// <summary>
        /// Null until a merge page is placed, and set apart from MergeFileCollection.
        /// </summary>
        private string firstImagePath;

        /// <summary>
        /// First merge page shown in the preview.
        /// </summary>
        public string FirstImagePath
        {
            get { return firstImagePath; }
            set
            {
                firstImagePath = value;
                RaisePropertyChanged("FirstImagePath");
            }
        }

        private string lastImagePath;

        /// <summary>
        /// Second merge page shown in the preview.
        /// </summary>
        public string LastImagePath
        {
            get { return lastImagePath; }
            set
            {
                lastImagePath = value;
                RaisePropertyChanged("LastImagePath");
            }
        }

        /// <summary>
        /// Both merge preview flags start false and are set apart from the two image paths, so a
        /// path can be held while its side is off.
        /// </summary>
        private bool mergePreviewLeftIsVisibility;

        public bool MergePreviewLeftIsVisibility
        {
            get { return mergePreviewLeftIsVisibility; }
            set
            {
                mergePreviewLeftIsVisibility = value;
                RaisePropertyChanged("MergePreviewLeftIsVisibility");
            }
        }

        private bool mergePreviewRightIsVisibility;

        public bool MergePreviewRightIsVisibility
        {
            get { return mergePreviewRightIsVisibility; }
            set
            {
                mergePreviewRightIsVisibility = value;
                RaisePropertyChanged("MergePreviewRightIsVisibility");
            }
        }

        /// <summary>
        /// The three button texts are null until code assigns them.
        /// </summary>
        private string insertButtonText;

        public string InsertButtonText
        {
            get { return insertButtonText; }
            set
            {
                insertButtonText = value;
                RaisePropertyChanged("InsertButtonText");
            }
        }

        private string clearButtonText;

        public string ClearButtonText
        {
            get { return clearButtonText; }
            set
            {
                clearButtonText = value;
                RaisePropertyChanged("ClearButtonText");
            }
        }

        private string exportButtonText;

        public string ExportButtonText
        {
            get { return exportButtonText; }
            set
            {
                exportButtonText = value;
                RaisePropertyChanged("ExportButtonText");
            }
        }

        /// <summary>
        /// Starts true, the only flag here that does, so inserting is allowed before any state is
        /// set.
        /// </summary>
        private bool insertButtonIsEnabled = true;

        public bool InsertButtonIsEnabled
        {
            get { return insertButtonIsEnabled; }
            set
            {
                insertButtonIsEnabled = value;
                RaisePropertyChanged("InsertButtonIsEnabled");
            }
        }

        /// <summary>
        /// Starts false, so the export button stays off until code turns it on.
        /// </summary>
        private bool isShowExportButton;

        public bool IsShowExportButton
        {
            get { return isShowExportButton; }
            set
            {
                isShowExportButton = value;
                RaisePropertyChanged("IsShowExportButton");
            }
        }
    }
}
