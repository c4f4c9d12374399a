/*
 * Keeps the list of images the OCR window works on, the selected files and the one current file,
 * and passes file operations to OCRFolderViewModelService. Images reach the list in two ways: the
 * Loaded command lists the folder at CurrentPath, or the main folder view publishes
 * OCRFolderOpenWindowEventArg. The isHandedOver flag links these two paths, so a handover that
 * comes before Loaded is not overwritten by the folder. Each time CurrentFile is set, the change
 * is published to the preview. WriteLastSetting stores CurrentPath for the next window.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.OCR.ViewModels.Services;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels.FolderViewModelEx
{
    /// <summary>
    /// The file list of the OCR window: the images of a folder (or the images handed over from the
    /// main folder view) that OCR works on. File operations are done by OCRFolderViewModelService.
    /// </summary>
    public class OCRFolderViewModel : BaseViewModel
    {
        #region attribute

        #region command

        public ICommand LoadedCommand { get; set; }
        public ICommand SwitchPathCommand { get; set; }
        public ICommand OpenPathCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand UnSelectAllCommand { get; set; }
        public ICommand SelectionChangedCommand { get; set; }
        public ICommand OpenFileCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand CopyCommand { get; set; }
        public ICommand AttributeCommand { get; set; }
        public ICommand HiddenCommand { get; set; }

        #endregion

        #region property

        private string currentPath;
        /// <summary>
        /// The folder listed (LastSetting "OCR_Path").
        /// </summary>
        public string CurrentPath
        {
            get { return currentPath; }
            set
            {
                currentPath = value;
                RaisePropertyChanged("CurrentPath");
            }
        }

        private ObservableCollection<OCRFolderPreviewModel> fileCollection = new ObservableCollection<OCRFolderPreviewModel>();
        /// <summary>
        /// The listed files.
        /// </summary>
        public ObservableCollection<OCRFolderPreviewModel> FileCollection
        {
            get { return fileCollection; }
            set
            {
                fileCollection = value;
                RaisePropertyChanged("FileCollection");
            }
        }

        private ObservableCollection<OCRFolderPreviewModel> currentFiles = new ObservableCollection<OCRFolderPreviewModel>();
        /// <summary>
        /// The selected files.
        /// </summary>
        public ObservableCollection<OCRFolderPreviewModel> CurrentFiles
        {
            get { return currentFiles; }
            set
            {
                currentFiles = value;
                RaisePropertyChanged("CurrentFiles");
            }
        }

        private OCRFolderPreviewModel currentFile;
        /// <summary>
        /// The file shown in the preview; a change is announced to the preview.
        /// </summary>
        public OCRFolderPreviewModel CurrentFile
        {
            get { return currentFile; }
            set
            {
                currentFile = value;
                RaisePropertyChanged("CurrentFile");
                // This is published on every set, including a repeated value or null.
                // SelectionChanged sets null when nothing is selected, so subscribers must cope
                // with a null CurrentFile.
                EventAggregator<OCRFolderSelectedChangedEventArg>.Instance.Publish(this, new OCRFolderSelectedChangedEventArg() { CurrentFile = value });
            }
        }

        private bool listViewIsEnable = true;
        /// <summary>
        /// The list can be used (not while the window is busy).
        /// </summary>
        public bool ListViewIsEnable
        {
            get { return listViewIsEnable; }
            set
            {
                listViewIsEnable = value;
                RaisePropertyChanged("ListViewIsEnable");
            }
        }

        private Visibility visibility = Visibility.Visible;
        /// <summary>
        /// The list is shown.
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

        private bool selectAllCheck;
        public bool SelectAllCheck
        {
            get { return selectAllCheck; }
            set { selectAllCheck = value; RaisePropertyChanged("SelectAllCheck"); }
        }

        /// <summary>
        /// At the start nothing is selected, so UnSelectAllCheck starts true and the select-all
        /// control is the one that is visible.
        /// </summary>
        private bool unSelectAllCheck = true;
        public bool UnSelectAllCheck
        {
            get { return unSelectAllCheck; }
            set { unSelectAllCheck = value; RaisePropertyChanged("UnSelectAllCheck"); }
        }

        private Visibility selectAllCheckVisible = Visibility.Visible;
        public Visibility SelectAllCheckVisible
        {
            get { return selectAllCheckVisible; }
            set { selectAllCheckVisible = value; RaisePropertyChanged("SelectAllCheckVisible"); }
        }

        private Visibility unSelectAllCheckVisible = Visibility.Collapsed;
        public Visibility UnSelectAllCheckVisible
        {
            get { return unSelectAllCheckVisible; }
            set { unSelectAllCheckVisible = value; RaisePropertyChanged("UnSelectAllCheckVisible"); }
        }

        /// <summary>
        /// The folder view has just handed images over, for the window it is opening.
        /// </summary>
        private bool isHandedOver;

        private string processDeleteText;
        /// <summary>
        /// Text of the progress window while files are deleted.
        /// </summary>
        public string ProcessDeleteText
        {
            get { return processDeleteText; }
            set { processDeleteText = value; RaisePropertyChanged("ProcessDeleteText"); }
        }

        #endregion

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
            // When no OCR_Path was ever saved, the reader gives null or empty, and the list falls
            // back to an OCR folder under MyDocuments named after the software.
            CurrentPath = LastSettingHelper.ReadValue<string>("OCR_Path");
            if (string.IsNullOrEmpty(CurrentPath))
                CurrentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), App.SoftwareModel.Soft_Name, "OCR");
        }

        /// <summary>
        /// Besides building the commands, this subscribes to the handover event. A handover
        /// published before this has run is not seen.
        /// </summary>
        protected override void InitializedCommand()
        {
            // The event parameter is ignored; Loaded works only from the view model's own state.
            LoadedCommand = new DelegateCommand<EventCommandParameter>(p => Loaded());
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(OCRFolderViewModelService.SwitchPath);
            OpenPathCommand = new DelegateCommand<EventCommandParameter>(OCRFolderViewModelService.OpenPath);
            SelectAllCommand = new DelegateCommand<object>(OCRFolderViewModelService.SelectAll);
            UnSelectAllCommand = new DelegateCommand<object>(OCRFolderViewModelService.UnSelectAll);
            SelectionChangedCommand = new DelegateCommand<EventCommandParameter>(SelectionChanged);
            // Does nothing when no file is current, for example right after the selection was
            // emptied.
            OpenFileCommand = new DelegateCommand<object>(p => { if (CurrentFile != null) OCRFolderViewModelService.OpenFile(CurrentFile.Path); });
            // Whether delete can run depends on the list having any files, not on a selection; the
            // service gets the whole view model and works from its collections.
            DeleteCommand = new DelegateCommand<object>(p => OCRFolderViewModelService.DeleteFile(this), p => FileCollection.Count > 0);
            // Copy is handed FileCollection itself. Attribute below gets a ToList snapshot of
            // CurrentFiles, so later selection changes do not alter what it received.
            CopyCommand = new DelegateCommand<EventCommandParameter>(p => OCRFolderViewModelService.CopyFile(FileCollection), OCRFolderViewModelService.CanOperationFile);
            AttributeCommand = new DelegateCommand<EventCommandParameter>(p => OCRFolderViewModelService.Attribute(CurrentFiles.ToList()), OCRFolderViewModelService.CanOperationFile);
            HiddenCommand = new DelegateCommand<object>(p => OCRFolderViewModelService.Hidden(this));

            // The main folder view hands the chosen images over when it opens the OCR window.
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Event += OCRFolderOpenWindow;
        }

        protected override void RegisterLanguageHandle()
        {
            // The delete progress text is read from the current language package here, like the
            // other texts.
            ProcessDeleteText = LanguageHelper.CurrentPackage["Key_DeleteText"];
        }

        /// <summary>
        /// Lists the folder each time the window opens, unless images were just handed over.
        /// </summary>
        private void Loaded()
        {
            // The flag is used once: a handover followed by Loaded skips one folder listing. If
            // Loaded comes first, the folder is listed, the handover then replaces the list, and
            // the flag stays set until the next Loaded is skipped.
            if (isHandedOver)
            {
                isHandedOver = false;
                return;
            }
            try
            {
                // A failure is only logged, and the list keeps whatever it held before.
                OCRFolderViewModelService.LoadImages(this);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The list shows the handed-over images, the last one current.
        /// </summary>
        private void OCRFolderOpenWindow(object sender, OCRFolderOpenWindowEventArg e)
        {
            // An empty or null handover leaves the flag clear, so the next Loaded lists the folder
            // as usual.
            if (e.PathList == null || e.PathList.Count == 0)
                return;
            isHandedOver = true;
            // The handed-over images replace the list rather than being added to it. Each Name is
            // the file name alone; for example, a path ending in scans\a.png gives "a.png".
            FileCollection.Clear();
            foreach (var file in e.PathList)
            {
                FileCollection.Add(new OCRFolderPreviewModel() { Path = file.Path, Name = Path.GetFileName(file.Path) });
            }
            CurrentFiles.Clear();
            // With three handed-over images, the third becomes the only entry of CurrentFiles, is
            // marked selected, and becomes current. Setting CurrentFile last also tells the
            // preview.
            CurrentFiles.Add(FileCollection.Last());
            FileCollection.Last().IsSelected = true;
            CurrentFile = FileCollection.Last();
        }

        /// <summary>
        /// The list's selection becomes CurrentFiles, its last item the current file.
        /// </summary>
        private void SelectionChanged(EventCommandParameter parameter)
        {
            // Events from any sender other than a ListBox are ignored.
            ListBox list = parameter.Sender as ListBox;
            if (list == null)
                return;
            CurrentFiles.Clear();
            // Each selected item is cast to OCRFolderPreviewModel, so the list must hold only
            // those. CurrentFiles follows SelectedItems order, and an empty selection makes
            // CurrentFile null.
            foreach (OCRFolderPreviewModel file in (IList)list.SelectedItems)
            {
                CurrentFiles.Add(file);
            }
            CurrentFile = CurrentFiles.LastOrDefault();
        }

        /// <summary>
        /// Saves the listed folder for the next OCR window.
        /// </summary>
        public void WriteLastSetting()
        {
            // Whatever CurrentPath holds is stored, including the default folder when none was
            // chosen, so the next window opens on it.
            LastSettingHelper.WriteValue("OCR_Path", CurrentPath);
        }

        #endregion
    }
}
