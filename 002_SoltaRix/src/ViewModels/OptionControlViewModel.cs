using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.OCR;
using SoltaRix.OCR.ViewModels.SubViewModels;
using SoltaRix.Services;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The options pane of the OCR window: the output format of the recognised text and its
    /// export; the pane is locked while the window is busy.
    /// </summary>
    public class OptionControlViewModel : BaseViewModel
    {
        #region Fields

        private bool optionIsEnable = true;
        private ObservableCollection<OutputFormatOptionModel> outputFormatOptionModels;
        private OutputFormatOptionModel selectOutputFormat;
        private string exportText;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Whether the options can be changed.
        /// </summary>
        public bool OptionIsEnable
        {
            get { return optionIsEnable; }
            set
            {
                optionIsEnable = value;
                RaisePropertyChanged("OptionIsEnable");
            }
        }

        /// <summary>
        /// The output formats of recognised text.
        /// </summary>
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get { return outputFormatOptionModels; }
            set
            {
                outputFormatOptionModels = value;
                RaisePropertyChanged("OutputFormatOptionModels");
            }
        }

        /// <summary>
        /// The output format chosen.
        /// </summary>
        public OutputFormatOptionModel SelectOutputFormat
        {
            get { return selectOutputFormat; }
            set
            {
                selectOutputFormat = value;
                RaisePropertyChanged("SelectOutputFormat");
            }
        }

        public string ExportText
        {
            get { return exportText; }
            set
            {
                exportText = value;
                RaisePropertyChanged("ExportText");
            }
        }

        /// <summary>
        /// Recognises the pictures of the OCR list into a file (the parameter is this view model).
        /// </summary>
        public ICommand ExportCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>("Word,Excel,PDF_Searchable,Text");
            SelectOutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "OCR_OutputFormat");
        }

        protected override void InitializedCommand()
        {
            ExportCommand = new DelegateCommand<object>(Export);
            // The folder view hands its output format over with the pictures (PDF as searchable).
            EventAggregator<OCRFolderOpenWindowEventArg>.Instance.Event += (s, e) =>
                SelectOutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == e.OCROutputFormat) ?? SelectOutputFormat;
        }

        protected override void RegisterLanguageHandle()
        {
            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            foreach (OutputFormatOptionModel option in OutputFormatOptionModels)
                option.DisplayName = LanguageSetHelper.GetLanguage(option.DisplayKey);
        }

        /// <summary>
        /// Recognises the list's selected pictures (all of them when none is selected; the frame of
        /// area recognition alone when one is drawn) into one file of the chosen format in the
        /// listed folder, through the program's export, which stamps the tool bar's watermark,
        /// shows its progress and warns when recognition fails.
        /// </summary>
        private void Export(object parameter)
        {
            OCRFolderViewModel folderVm = ViewModelLocator.GetInstance().OCRFolderViewModel;
            IEnumerable<OCRFolderPreviewModel> files = folderVm.CurrentFiles.Count > 0 ? folderVm.CurrentFiles : folderVm.FileCollection;
            List<string> srcList = files.Where(o => o.IsImage).Select(o => o.Path).ToList();
            if (srcList.Count == 0 || SelectOutputFormat == null)
                return;
            OutputFormatEnum format = SelectOutputFormat.OutputFormatMode;
            OCRPathHelper.CreateDictByNavigationPath(folderVm.CurrentPath);
            string destPath = PathHelper.CreateNewNameIsExistSameFileName(Path.Combine(folderVm.CurrentPath,
                Path.GetFileNameWithoutExtension(srcList.Last()) + "." + IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(format)));
            BaseNavigationViewModel navigation = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
            string language = navigation?.NavigationParameter.SelectLanguageOption?.DisplayName;
            // With area recognition on, the frame drawn on the shown picture is recognised alone.
            string area = ViewModelLocator.GetInstance().ImagePreviewViewModel.CutArea();
            if (area != null)
                srcList = new List<string> { area };
            // The tool bar's watermark goes to the export, which stamps the pictures while it is on.
            ServiceModel serviceModel = new ServiceModel { Navigation = NavigationEnum.OCR };
            OCRWatermarkParameterModel watermark = ViewModelLocator.GetInstance().OCRToolBarViewModel.ToolBarParameter.Watermark;
            if (watermark != null)
                serviceModel.WatermarkParameter = watermark;
            IocContainer.Resolve<IExportNoneImage>().Export(Guid.NewGuid().ToString(), NavigationEnum.OCR, NavigationEnum.OCR, srcList, format, destPath,
                language, ViewModelLocator.OCRMainViewInstance, serviceModel, false, LastSettingHelper.ReadValue<CompressionEnum>("Key_PDFSearchCompression"),
                ViewModelLocator.GetInstance().VideoManagerViewModel, 1, string.Empty);
        }

        /// <summary>
        /// Keeps the output format chosen.
        /// </summary>
        public void WriteLastSetting()
        {
            if (SelectOutputFormat != null)
                LastSettingHelper.WriteValue("OCR_OutputFormat", SelectOutputFormat.OutputFormatMode);
        }

        #endregion Methods
    }
}
