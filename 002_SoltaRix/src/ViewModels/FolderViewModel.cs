/*
 * Holds the state the folder panel binds to: the listed files, the selection and the focused file,
 * the visibility of the panel and of menu entries, capture and recording flags, and the current
 * page's folder parameter. Command and event behaviour is delegated to static
 * FolderViewModelService methods, which InitializedCommand wires to the commands and to
 * application-wide EventAggregator events. Files added, updated, deleted or processed elsewhere
 * therefore reach this view model only through those events. The one piece of logic kept here is
 * ListMouseMove, which starts a drag of the selected files by raising
 * CommonMainViewModel.IsMouseDown.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.Navigation;
using SoltaRix.ViewModels.Services;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The folder panel: the files of the current page's output folder, the selection and the
    /// file menu. Its handlers are in FolderViewModelService.
    /// </summary>
    public class FolderViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts as an empty model so it is never null before a page sets its own.
        /// </summary>
        private FolderParameterModel folderParameter = new FolderParameterModel();
        private ObservableCollection<FolderPreviewModel> fileCollection = new ObservableCollection<FolderPreviewModel>();
        /// <summary>
        /// FileCollection holds every listed file and CurrentFiles only the selected ones;
        /// ListMouseMove starts no drag while CurrentFiles is empty.
        /// </summary>
        private ObservableCollection<FolderPreviewModel> currentFiles = new ObservableCollection<FolderPreviewModel>();
        private FolderPreviewModel currentFile;
        /// <summary>
        /// The panel and the Epub menu entry start visible and the import entry starts collapsed.
        /// </summary>
        private Visibility visibility = Visibility.Visible;
        private Visibility isShowEpubMenu = Visibility.Visible;
        private Visibility importVisible = Visibility.Collapsed;
        /// <summary>
        /// ShadeLayer, IsOpenDrag and IsVideoShow start false and VideoRecordPath null, so at start
        /// no cover is shown, no drag can begin and no recording file is protected from deletion.
        /// </summary>
        private bool shadeLayer;
        private bool isOpenDrag;
        private bool isVideoShow;
        private string videoRecordPath;
        private string processDeleteText;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The folder of the current page; the page's own parameter object.
        /// </summary>
        public FolderParameterModel FolderParameter
        {
            get { return folderParameter; }
            set
            {
                folderParameter = value;
                RaisePropertyChanged("FolderParameter");
            }
        }

        /// <summary>
        /// The files listed.
        /// </summary>
        public ObservableCollection<FolderPreviewModel> FileCollection
        {
            // Assigning a new collection raises FileCollection so bindings switch to it; additions
            // and removals inside the collection are announced by ObservableCollection itself.
            get { return fileCollection; }
            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        /// <summary>
        /// The files selected.
        /// </summary>
        public ObservableCollection<FolderPreviewModel> CurrentFiles
        {
            get { return currentFiles; }
            set
            {
                currentFiles = value;
                RaisePropertyChanged("CurrentFiles");
            }
        }

        /// <summary>
        /// The file focused.
        /// </summary>
        public FolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
            }
        }

        /// <summary>
        /// Whether the panel is shown.
        /// </summary>
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                visibility = value;
                RaisePropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// The Epub entry of the convert menu.
        /// </summary>
        public Visibility IsShowEpubMenu
        {
            get { return isShowEpubMenu; }
            set
            {
                isShowEpubMenu = value;
                RaisePropertyChanged("IsShowEpubMenu");
            }
        }

        /// <summary>
        /// The import entry, offered on the translator page.
        /// </summary>
        public Visibility ImportVisible
        {
            get { return importVisible; }
            set
            {
                importVisible = value;
                RaisePropertyChanged("ImportVisible");
            }
        }

        /// <summary>
        /// Covers the list while a capture runs.
        /// </summary>
        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");
            }
        }

        /// <summary>
        /// Whether files can be dragged onto the video (visualizer and translator pages).
        /// </summary>
        public bool IsOpenDrag
        {
            get { return isOpenDrag; }
            set
            {
                isOpenDrag = value;
                RaisePropertyChanged("IsOpenDrag");
            }
        }

        /// <summary>
        /// Whether a camera is there.
        /// </summary>
        public bool IsVideoShow
        {
            get { return isVideoShow; }
            set
            {
                isVideoShow = value;
                RaisePropertyChanged("IsVideoShow");
            }
        }

        /// <summary>
        /// The video being recorded; it cannot be deleted meanwhile.
        /// </summary>
        public string VideoRecordPath
        {
            get { return videoRecordPath; }
            set
            {
                videoRecordPath = value;
                RaisePropertyChanged("VideoRecordPath");
            }
        }

        /// <summary>
        /// Text of the progress window while files are deleted.
        /// </summary>
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set
            {
                processDeleteText = value;
                RaisePropertyChanged("ProcessDeleteText");
            }
        }

        /// <summary>
        /// Commands bound by the panel view; all but ImportFileCommand take an
        /// EventCommandParameter carrying the sender and event args, and each forwards to the
        /// service method wired in InitializedCommand.
        /// </summary>
        public ICommand SwitchPathCommand { get; set; }
        public ICommand OpenPathCommand { get; set; }
        public ICommand HiddenCommand { get; set; }
        public ICommand ConvertIntoPDFCommand { get; set; }
        public ICommand ConvertIntoTIFCommand { get; set; }
        public ICommand ConvertIntoTextCommand { get; set; }
        public ICommand ConvertIntoWordCommand { get; set; }
        public ICommand ConvertIntoExcelCommand { get; set; }
        public ICommand ConvertIntoEpubCommand { get; set; }
        public ICommand EmailCommand { get; set; }
        public ICommand PrintCommand { get; set; }
        public ICommand CompareCommand { get; set; }
        public ICommand RenameFileCommand { get; set; }
        public ICommand RenameCompletedCommand { get; set; }
        public ICommand EnterKeyCommand { get; set; }
        public ICommand DeleteFileCommand { get; set; }
        public ICommand AttributeCommand { get; set; }
        public ICommand ListSelectedChangedCommand { get; set; }
        public ICommand CopyFileCommand { get; set; }
        public ICommand MouseDoubleCommand { get; set; }
        public ICommand OpenFileCommand { get; set; }
        public ICommand ShareImageCommand { get; set; }
        public ICommand ImportFileCommand { get; set; }
        public ICommand ListMouseMoveCommand { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Nothing to prepare: every field already has its starting value from its initializer.
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.SwitchPath);
            OpenPathCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.OpenPath);
            HiddenCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Hidden);
            ConvertIntoPDFCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoPDF);
            ConvertIntoTIFCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoTIF);
            ConvertIntoTextCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoText);
            ConvertIntoWordCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoWord);
            ConvertIntoExcelCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoExcel);
            ConvertIntoEpubCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ConvertIntoEpub);
            EmailCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Email);
            PrintCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Print);
            CompareCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Compare);
            // Rename is gated by CanRenameFile, while delete and copy share CanOperationFile; when
            // the check returns false WPF disables the control bound to the command.
            RenameFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.RenameFile, FolderViewModelService.CanRenameFile);
            RenameCompletedCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.RenameCompleted);
            EnterKeyCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.EnterKeyCommand);
            DeleteFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.DeleteFile, FolderViewModelService.CanOperationFile);
            AttributeCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.Attribute);
            ListSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ListSelectedChanged);
            CopyFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.CopyFile, FolderViewModelService.CanOperationFile);
            MouseDoubleCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.MouseDouble);
            OpenFileCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.OpenFile);
            ShareImageCommand = new DelegateCommand<EventCommandParameter>(FolderViewModelService.ShareImage);
            // Import is the one command typed on object rather than EventCommandParameter, so its
            // binding passes a plain parameter.
            ImportFileCommand = new DelegateCommand<object>(FolderViewModelService.ImportFile);
            ListMouseMoveCommand = new DelegateCommand<EventCommandParameter>(ListMouseMove);

            // The handlers are static and are added to shared EventAggregator instances, so
            // InitializedCommand must run only once; a second run would add every handler again
            // and each event would then be handled twice.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += FolderViewModelService.LoadCurrentFolder;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += FolderViewModelService.CaptureStatusChanged;
            // FolderAddItemEventArg is what ExportWordViewModel publishes after writing its PDF,
            // so new files appear in the list through FolderAddNewItem.
            EventAggregator<FolderAddItemEventArg>.Instance.Event += FolderViewModelService.FolderAddNewItem;
            EventAggregator<FolderBeginItemProcessEventArg>.Instance.Event += FolderViewModelService.FolderBeginItemProcess;
            EventAggregator<FolderEndItemProcessEventArg>.Instance.Event += FolderViewModelService.FolderEndItemProcess;
            EventAggregator<FolderUpdateItemEventArg>.Instance.Event += FolderViewModelService.FolderUpdateItem;
            EventAggregator<FolderLoadFileSizeEventArg>.Instance.Event += FolderViewModelService.FolderLoadFileSize;
            EventAggregator<FolderDeleteItemEventArg>.Instance.Event += FolderViewModelService.FolderDeleteItem;
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += FolderViewModelService.VideoCuerrentDeviceChanged;
            EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Event += FolderViewModelService.VideoRecordStatusChanged;
            EventAggregator<VSetFolderChangedEventArg>.Instance.Event += FolderViewModelService.VSetFolderChanged;
        }

        protected override void RegisterLanguageHandle()
        {
            // The progress window's text while deleting comes from the language package key
            // Key_Remove.
            ProcessDeleteText = LanguageHelper.CurrentPackage["Key_Remove"];
        }

        /// <summary>
        /// Dragging selected files with the left button starts a drop onto the visualizer (or the
        /// translator); the visualizer's mouse-up takes the selected pictures, the main window's
        /// mouse-up ends the drag anywhere else.
        /// </summary>
        private void ListMouseMove(EventCommandParameter parameter)
        {
            // e is null when the event carries no mouse data; the check below then returns before
            // anything changes.
            var e = parameter.EventArgs as MouseEventArgs;
            // The shared main view model is fetched before the checks because it is needed both to
            // test and to set IsMouseDown.
            CommonMainViewModel commonMainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
            // A drag starts only for a left-button move, on a page that allows dropping, with at
            // least one selected file, and only once: while IsMouseDown is already true every
            // later move returns here, so a drag made of many move events sets the flag a single
            // time.
            if (e == null || e.LeftButton != MouseButtonState.Pressed || !IsOpenDrag || CurrentFiles.Count == 0 || commonMainViewModel.IsMouseDown)
                return;
            // The flag lives on CommonMainViewModel so the other views that handle the mouse-up
            // can see that a drag is in progress.
            commonMainViewModel.IsMouseDown = true;
        }

        #endregion Methods
    }
}
