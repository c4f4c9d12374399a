/*
 * Holds the state of the document export dialog, and the static handlers of
 * PDFCreatingToolViewModelService do the work on it. Each command passes its event parameter to
 * one of those handlers, and the can-execute checks here enable the move, remove and generate
 * buttons from where CurrentFile sits in FileCollection. InitializedModel fills the dialog in a
 * fixed order: it keeps the image files, sorts them, marks them all chosen, then picks the format,
 * the languages, the file name and the enabled state. InitializedModel reads
 * OutputFormatOptionModels, so InitializedAttribute must have filled that list first.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.FolderView;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.SubWindows;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The "create a document" dialog: the chosen images, in an order the user can change, are
    /// exported into one PDF, TIF, text, Word, Excel or e-book file. The work is done by
    /// PDFCreatingToolViewModelService.
    /// </summary>
    public class PDFCreatingToolViewModel : BaseViewModel
    {
        #region member

        /// <summary>
        /// The prefix of the page the dialog was opened from, for the file name.
        /// </summary>
        private string prefix = "IMG_";

        #endregion

        #region attribute

        #region command

        /// <summary>
        /// The view binds these commands, and each one is only a link to a static handler of the
        /// service, which gets the view's event parameter.
        /// </summary>
        public ICommand LoadCommand { get; set; }
        public ICommand ClosedCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand MinSizeCommand { get; set; }
        public ICommand MaxSizeCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand OutputFormatChangedCommand { get; set; }
        public ICommand InsertCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
        public ICommand MoveUpCommand { get; set; }
        public ICommand MoveDownCommand { get; set; }
        public ICommand TopCommand { get; set; }
        public ICommand BottomCommand { get; set; }
        public ICommand SwitchPathCommand { get; set; }
        public ICommand GenerateCommand { get; set; }
        public ICommand SelectedFileCommand { get; set; }

        #endregion

        #region property

        /// <summary>
        /// InitializedModel replaces this whole object each time the dialog is filled, so nothing
        /// from an earlier export is kept.
        /// </summary>
        private ServiceModel serviceModel;
        /// <summary>
        /// The export settings (made from the page the dialog was opened from).
        /// </summary>
        public ServiceModel ServiceModel
        {
            get { return serviceModel; }
            set { serviceModel = value; RaisePropertyChanged("ServiceModel"); }
        }

        /// <summary>
        /// The setter raises change notification only when the whole collection is replaced;
        /// adding, removing or moving items is reported by the collection itself.
        /// </summary>
        private ObservableCollection<FileModel> fileCollection = new ObservableCollection<FileModel>();
        /// <summary>
        /// The images, in export order.
        /// </summary>
        public ObservableCollection<FileModel> FileCollection
        {
            get { return fileCollection; }
            set { fileCollection = value; RaisePropertyChanged("FileCollection"); }
        }

        private ObservableCollection<FileModel> currentFiles = new ObservableCollection<FileModel>();
        /// <summary>
        /// The images selected in the list.
        /// </summary>
        public ObservableCollection<FileModel> CurrentFiles
        {
            get { return currentFiles; }
            set { currentFiles = value; RaisePropertyChanged("CurrentFiles"); }
        }

        private FileModel currentFile;
        /// <summary>
        /// The image the move buttons act on.
        /// </summary>
        public FileModel CurrentFile
        {
            get { return currentFile; }
            set { currentFile = value; RaisePropertyChanged("CurrentFile"); }
        }

        private string currentPath;
        /// <summary>
        /// The folder the file is written to.
        /// </summary>
        public string CurrentPath
        {
            get { return currentPath; }
            set { currentPath = value; RaisePropertyChanged("CurrentPath"); }
        }

        /// <summary>
        /// Changing CurrentPath or OutputFormat does not update this value; CreateNewFileName has
        /// to be called again to rebuild it.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Full path of the file to write.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; RaisePropertyChanged("FileName"); }
        }

        /// <summary>
        /// The service's InitailizedOutputFormat fills this list, and RegisterLanguageHandle writes
        /// each option's DisplayName.
        /// </summary>
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModels;
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModels; }
            set { outputFormatOptionModels = value; RaisePropertyChanged("OutputFormatOptionModels"); }
        }

        private OutputFormatOptionModel outputFormat;
        public OutputFormatOptionModel OutputFormat
        {
            get { return outputFormat; }
            set { outputFormat = value; RaisePropertyChanged("OutputFormat"); }
        }

        private ObservableCollection<LanguageOptionModel> languageOptionModels;
        /// <summary>
        /// Recognition languages (null until the OCR engine listed them).
        /// </summary>
        public ObservableCollection<LanguageOptionModel> LanguageOptionModels
        {
            get { return languageOptionModels; }
            set { languageOptionModels = value; RaisePropertyChanged("LanguageOptionModels"); }
        }

        private LanguageOptionModel selectLanguageOption;
        public LanguageOptionModel SelectLanguageOption
        {
            get { return selectLanguageOption; }
            set { selectLanguageOption = value; RaisePropertyChanged("SelectLanguageOption"); }
        }

        private bool languageCmbEnabled;
        /// <summary>
        /// The language applies (recognised text in the output).
        /// </summary>
        public bool LanguageCmbEnabled
        {
            get { return languageCmbEnabled; }
            set { languageCmbEnabled = value; RaisePropertyChanged("LanguageCmbEnabled"); }
        }

        private int quality = 75;
        /// <summary>
        /// Image quality of a PDF (50, 75 or 100).
        /// </summary>
        public int Quality
        {
            get { return quality; }
            set { quality = value; RaisePropertyChanged("Quality"); }
        }

        private bool qualityEnable;
        public bool QualityEnable
        {
            get { return qualityEnable; }
            set { qualityEnable = value; RaisePropertyChanged("QualityEnable"); }
        }

        /// <summary>
        /// The maximize button starts visible and the restore button starts collapsed, so only one
        /// of the two shows at first.
        /// </summary>
        private Visibility maxSizeButtonVisibility = Visibility.Visible;
        public Visibility MaxSizeButtonVisibility
        {
            get { return maxSizeButtonVisibility; }
            set { maxSizeButtonVisibility = value; RaisePropertyChanged("MaxSizeButtonVisibility"); }
        }

        private Visibility normalSizeButtonVisibility = Visibility.Collapsed;
        public Visibility NormalSizeButtonVisibility
        {
            get { return normalSizeButtonVisibility; }
            set { normalSizeButtonVisibility = value; RaisePropertyChanged("NormalSizeButtonVisibility"); }
        }

        private string fileRepeatText;
        /// <summary>
        /// Message when an image is added twice.
        /// </summary>
        public string FileRepeatText
        {
            get { return fileRepeatText; }
            set { fileRepeatText = value; RaisePropertyChanged("FileRepeatText"); }
        }

        #endregion

        #endregion

        #region method

        /// <summary>
        /// This sets a default format so OutputFormat is not null before InitializedModel runs; it
        /// stays null if the service adds no options.
        /// </summary>
        protected override void InitializedAttribute()
        {
            PDFCreatingToolViewModelService.InitailizedOutputFormat(this);
            OutputFormat = OutputFormatOptionModels.FirstOrDefault();
        }

        protected override void InitializedCommand()
        {
            LoadCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.LoadCommand);
            ClosedCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.ClosedCommand);
            // Close, minimize and maximize share one can-execute check from the service.
            CloseCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.Close, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            MinSizeCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MinSize, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            MaxSizeCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MaxSize, PDFCreatingToolViewModelService.CanExcuteWindowCommand);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MouseLeftButtonDown);
            OutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.OutputFormatChanged);
            InsertCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.InsertCommand);
            // Remove needs a CurrentFile; the handler decides what it does with CurrentFiles.
            RemoveCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.RemoveCommand, p => CurrentFile != null);
            // IndexOf gives the position in export order. For example, with three files and
            // CurrentFile at index 2, MoveUp and Top are enabled (2 > 0), while MoveDown and
            // Bottom are disabled (2 < 2 is false).
            MoveUpCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MoveUpCommand, p => CurrentFile != null && FileCollection.IndexOf(CurrentFile) > 0);
            MoveDownCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.MoveDownCommand, p => CurrentFile != null && FileCollection.IndexOf(CurrentFile) < FileCollection.Count - 1);
            TopCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.TopCommand, p => CurrentFile != null && FileCollection.IndexOf(CurrentFile) > 0);
            BottomCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.BottomCommand, p => CurrentFile != null && FileCollection.IndexOf(CurrentFile) < FileCollection.Count - 1);
            SwitchPathCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.SwitchPathCommand);
            // Generate needs at least one image in the list. It does not check CurrentFiles, so it
            // stays enabled even when nothing is selected.
            GenerateCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.GenerateCommand, p => FileCollection.Count > 0);
            SelectedFileCommand = new DelegateCommand<EventCommandParameter>(PDFCreatingToolViewModelService.SelectedFile);
        }

        protected override void RegisterLanguageHandle()
        {
            // CurrentPackage is indexed directly here, so a missing Key_RepeatInsert throws; the
            // format names below use TryGetValue and cannot throw this way.
            FileRepeatText = LanguageHelper.CurrentPackage["Key_RepeatInsert"];
            // Formats without a text key show their name.
            foreach (OutputFormatOptionModel option in OutputFormatOptionModels)
            {
                string text;
                // Take a format whose DisplayKey is set but missing from the language package:
                // TryGetValue fails, so it shows its OutputFormatMode name, the same as one with
                // no key at all.
                option.DisplayName = !string.IsNullOrEmpty(option.DisplayKey) && LanguageHelper.CurrentPackage.TryGetValue(option.DisplayKey, out text)
                    ? text : option.OutputFormatMode.ToString();
            }
        }

        /// <summary>
        /// Fills the dialog for the chosen images of the folder view: the export settings of the
        /// page it was opened from, the folder, and the format asked for.
        /// </summary>
        public void InitializedModel(BaseNavigationViewModel navigationVm, IEnumerable<FolderPreviewModel> files, string folderPath, OutputFormatEnum outputFormat)
        {
            // Builds the settings from the page's navigation, navigation parameter and tool bar
            // parameter, then replaces the folder path with the one shown in the folder view.
            ServiceModel model = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(navigationVm.Navigation, navigationVm.NavigationParameter, navigationVm.ToolBarParameter, string.Empty);
            model.CurrentNavigationFolderPath = folderPath;
            ServiceModel = model;
            // prefix is a field, so a page with no prefix keeps the one from the previous call, or
            // "IMG_" if no page has set one.
            prefix = string.IsNullOrEmpty(navigationVm.NavigationParameter.Prefix) ? prefix : navigationVm.NavigationParameter.Prefix;
            CurrentPath = folderPath;

            // Both lists are cleared first, so filling the dialog again replaces the images
            // instead of adding to them.
            FileCollection.Clear();
            CurrentFiles.Clear();
            // Files that FileTypeHelper does not take as images are dropped here. The list can
            // then be shorter than the selection, or empty, and an empty list keeps Generate
            // disabled.
            foreach (FolderPreviewModel file in files.Where(f => FileTypeHelper.CheckImage(f.Path)))
            {
                FileCollection.Add(new FileModel() { Path = file.Path, Name = file.Name });
            }
            // Resort runs before CurrentFiles is filled, so the chosen files follow the sorted
            // order and not the order they were passed in.
            PDFCreatingToolViewModelService.Resort(this);
            // Every picture starts chosen for export, in list order, until the user selects in
            // the list (GetExportList exports the files chosen).
            CurrentFile = null;
            // This copies references, not items, so CurrentFiles holds the same FileModel objects
            // as FileCollection.
            foreach (FileModel file in FileCollection)
                CurrentFiles.Add(file);

            // A format that is not offered falls back to the first option. At least one option
            // must exist, because the next calls use OutputFormat.OutputFormatMode.
            OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == outputFormat) ?? OutputFormatOptionModels.FirstOrDefault();
            PDFCreatingToolViewModelService.InitailizedLanguageOption(this);
            // The file name is built only after CurrentPath, prefix and OutputFormat are all set,
            // because it reads all three.
            CreateNewFileName(OutputFormat.OutputFormatMode);
            // This runs last so the enabled controls match the final format and language choices.
            PDFCreatingToolViewModelService.UpdateControlIsEnabled(this);
        }

        /// <summary>
        /// Names the file for the format: the page prefix and the time, in the current folder.
        /// </summary>
        public void CreateNewFileName(OutputFormatEnum outputFormat)
        {
            // IFileExtension turns the format into its extension, and the true flag is passed
            // through unchanged.
            string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat, true);
            // The name is made from the current folder, the page prefix and the time
            // (NameFormatEnum.DateTime), so calling this again later gives a new name.
            FileName = PathHelper.CreateFileFullPath(CurrentPath, prefix, NameFormatEnum.DateTime, outputFormat, extension, false);
        }

        #endregion
    }
}
