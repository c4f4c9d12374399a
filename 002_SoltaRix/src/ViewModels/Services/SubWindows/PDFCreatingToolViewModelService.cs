/*
 * Static command handlers for a dialog that collects picture files into an ordered list and hands
 * them to an export helper to produce a PDF, TIF, text, Word, Excel or EPUB output. Most handlers
 * take the dialog window from the EventCommandParameter and work on its PDFCreatingToolViewModel,
 * whose state they share: FileCollection (the ordered list, numbered by Resort), CurrentFile,
 * CurrentFiles (the list view's multi-selection), Quality, OutputFormat and SelectLanguageOption.
 * Language options must be loaded by InitailizedLanguageOption before LoadCommand or
 * SetCurrentLanguage look up a match in them. Every edit to the list order ends with Resort, and
 * GenerateCommand reads the selection through GetExportList, turns Quality back into a compression
 * level and runs the export.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using Microsoft.Win32;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;

namespace SoltaRix.ViewModels.Services.SubWindows
{
    public static class PDFCreatingToolViewModelService
    {
        /// <summary>
        /// Always allows the window commands; the cast result is not used to decide anything.
        /// </summary>
        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            return true;
        }

        public static void MinSize(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            win.WindowState = WindowState.Minimized;
        }

        public static void MaxSize(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            PDFCreatingToolViewModel viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Toggles between normal and maximized and swaps which of the two caption buttons is
            // shown; minimized or other states fall through unchanged.
            switch (win.WindowState)
            {
                case WindowState.Maximized:
                    win.WindowState = WindowState.Normal;
                    if (viewModel != null)
                    {
                        viewModel.NormalSizeButtonVisibility = Visibility.Collapsed;
                        viewModel.MaxSizeButtonVisibility = Visibility.Visible;
                    }
                    break;

                case WindowState.Normal:
                    // The maximum size is capped at the work area plus 7 in each dimension before
                    // maximizing, so the maximized window is bounded by the work area size rather
                    // than the whole screen.
                    win.MaxHeight = SystemParameters.WorkArea.Height + 7;
                    win.MaxWidth = SystemParameters.WorkArea.Width + 7;
                    win.WindowState = WindowState.Maximized;
                    if (viewModel != null)
                    {
                        viewModel.NormalSizeButtonVisibility = Visibility.Visible;
                        viewModel.MaxSizeButtonVisibility = Visibility.Collapsed;
                    }
                    break;
            }
        }

        public static void ClosedCommand(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            if (win != null)
            {
                var viewModel = win.DataContext as PDFCreatingToolViewModel;
                // Empties the view model's list when the window closes, so the files do not remain
                // in it afterwards.
                viewModel.FileCollection.Clear();
            }
        }

        public static void LoadCommand(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            if (win != null)
            {
                var viewModel = win.DataContext as PDFCreatingToolViewModel;
                if (viewModel == null) return;
                // Needs LanguageOptionModels already filled, since SetCurrentLanguage searches it
                // with FirstOrDefault.
                SetCurrentLanguage(viewModel);
                // The initial quality comes from the global PDF image compression setting;
                // UpdateControlIsEnabled may replace it once a format is chosen.
                viewModel.Quality = CovertSetPDFQuality(ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFImageCompression.CompressionType);
            }
        }

        /// <summary>
        /// Maps a compression level to a quality number: High gives 50, Standard 75, Low 100, and
        /// any other value falls back to 75. ConvertToCompression performs the reverse mapping, so
        /// 50 round-trips to High.
        /// </summary>
        private static int CovertSetPDFQuality(CompressionEnum compressionType)
        {
            int val = 75;
            if (compressionType == CompressionEnum.High)
            {
                val = 50;
            }
            else if (compressionType == CompressionEnum.Standard)
            {
                val = 75;
            }
            else if (compressionType == CompressionEnum.Low)
            {
                val = 100;
            }
            return val;
        }

        public static void OutputFormatChanged(EventCommandParameter parameter)
        {
            // Works on the view model held by the locator rather than on the event parameter.
            PDFCreatingToolViewModel viewMode = ViewModelLocator.GetInstance().PDFCreatingToolViewModel;
            viewMode.CreateNewFileName(viewMode.OutputFormat.OutputFormatMode);
            UpdateControlIsEnabled(viewMode);
        }

        public static void Close(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win != null)
            {
                // Dispatcher.Invoke runs the close synchronously on the UI thread, so the call is
                // valid even when the command fires from another thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {
                    win.Close();
                }));
            }
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            MouseButtonEventArgs args = parameter.EventArgs as MouseButtonEventArgs;
            // A double click toggles maximize; a single press starts dragging the window, and
            // DragMove needs the left button to be down when it is called.
            if (args.ClickCount == 2)
            {
                MaxSize(parameter);
            }
            else
            {
                Window window = parameter.Parameter as Window;
                window.DragMove();
            }
        }

        private static void SelectedText(Window win)
        {
            // Selects only the name part of the input box so typing replaces it and keeps the
            // extension; the search ignores case, so for "scan.pdf" IndexOf returns 4 and the
            // characters "scan" are selected, while a name without ".pdf" is selected whole.
            System.Windows.Controls.TextBox textBox = win.FindName("FileNameInput") as System.Windows.Controls.TextBox;
            textBox.Focus();
            int end = textBox.Text.ToUpper().IndexOf(".PDF");
            if (end != -1)
            {
                textBox.Select(0, end);
            }
            else
            {
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// After a removal the last remaining file becomes current; with an empty list CurrentFile
        /// is left as it was.
        /// </summary>
        private static void SelectedDefaultItem(PDFCreatingToolViewModel viewModel)
        {
            if (viewModel.FileCollection.Count > 0)
                viewModel.CurrentFile = viewModel.FileCollection.LastOrDefault();
        }

        /// <summary>
        /// Renumbers the list from 1 in its present order, so after any insert, removal or move the
        /// FileNumber values read 1, 2, 3 with no gaps.
        /// </summary>
        public static void Resort(PDFCreatingToolViewModel viewModel)
        {
            int index = 0;
            foreach (var fileModel in viewModel.FileCollection)
            {
                fileModel.FileNumber = ++index;
            }
        }

        /// <summary>
        /// Returns true when the path is not yet in the list. Paths are matched with
        /// string.CompareTo, so a path differing only in letter case counts as new.
        /// </summary>
        public static bool CompareFile(PDFCreatingToolViewModel viewModel, FileModel model)
        {
            bool result = true;
            foreach (var fileModel in viewModel.FileCollection)
            {
                if (fileModel.Path.CompareTo(model.Path) == 0)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        public static void InsertCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            PDFCreatingToolViewModel viewModel = win.DataContext as PDFCreatingToolViewModel;
            Microsoft.Win32.OpenFileDialog fileDlg = new Microsoft.Win32.OpenFileDialog();
            fileDlg.Filter = "*Picture(*.bmp, *.png,*.jpg)|*.bmp;*.jpg;*.png";
            fileDlg.Multiselect = true;
            // Multiselect lets one dialog add several pictures; each one added becomes
            // CurrentFile, so the last one added ends up selected.
            bool? isSelFile = fileDlg.ShowDialog();
            if (isSelFile == true)
            {
                var fileNames = fileDlg.FileNames;
                foreach (var path in fileNames)
                {
                    FileModel model = new FileModel
                    {
                        Path = path,
                    };
                    // At the first picked path already in the list, a message is shown and the
                    // loop stops; files from the same batch added before it remain in the list.
                    if (!CompareFile(viewModel, model))
                    {
                        System.Windows.MessageBox.Show(viewModel.FileRepeatText);
                        return;
                    }
                    viewModel.FileCollection.Add(model);
                    viewModel.CurrentFile = model;
                }
            }
            Resort(viewModel);
        }

        public static void RemoveCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Removes the single CurrentFile, not the multi-selection in CurrentFiles.
            viewModel.FileCollection.Remove(viewModel.CurrentFile);
            Resort(viewModel);
            SelectedDefaultItem(viewModel);
        }

        /// <summary>
        /// Moves the current file up one place. When the first item or no item is selected, the
        /// command does nothing.
        /// </summary>
        public static void MoveUpCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            var index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            if (index <= 0) return;
            // For example, with five files and the third one current, index 2 moves to 1 and the
            // former second file moves down to third place.
            viewModel.FileCollection.Move(index, index - 1);
            Resort(viewModel);
        }

        /// <summary>
        /// Moves the current file down one place. When the last item or no item is selected, the
        /// command does nothing.
        /// </summary>
        public static void MoveDownCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            var index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            if (index < 0 || index >= viewModel.FileCollection.Count - 1) return;
            viewModel.FileCollection.Move(index, index + 1);
            Resort(viewModel);
        }

        public static void TopCommand(EventCommandParameter parameter)
        {
            // 置顶
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            var index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            if (index < 0) return;
            // ObservableCollection.Move shifts the files between, so moving the third of five to
            // the top puts the former first and second files in second and third place.
            viewModel.FileCollection.Move(index, 0);
            Resort(viewModel);
        }

        public static void BottomCommand(EventCommandParameter parameter)
        {
            // 置底
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            var index = viewModel.FileCollection.IndexOf(viewModel.CurrentFile);
            if (index < 0) return;
            // Count - 1 is the last position; moving the file that is already last leaves the
            // order as it was.
            viewModel.FileCollection.Move(index, viewModel.FileCollection.Count - 1);
            Resort(viewModel);
        }

        public static void SwitchPathCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            var viewModel = win.DataContext as PDFCreatingToolViewModel;
            FolderBrowserDialog fileDlg = new FolderBrowserDialog();
            fileDlg.ShowNewFolderButton = true;
            DialogResult result = fileDlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                viewModel.CurrentPath = fileDlg.SelectedPath;
                // The output file name is rebuilt for the current format once a new folder is
                // chosen; a cancelled folder dialog changes nothing.
                viewModel.CreateNewFileName(viewModel.OutputFormat.OutputFormatMode);
            }
        }

        /// <summary>
        /// Builds the list of paths to export from the list view's multi-selection, in the order
        /// the items were selected. With nothing selected, only the first file of FileCollection is
        /// used, and with an empty list the result is empty.
        /// </summary>
        public static List<string> GetExportList(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            List<string> sourceList = new List<string>();
            if (pDFCreatingToolViewModel.CurrentFiles.Count == 0 || pDFCreatingToolViewModel.CurrentFiles == null)
            {
                if (pDFCreatingToolViewModel.FileCollection.Count > 0)
                {
                    sourceList.Add(pDFCreatingToolViewModel.FileCollection[0].Path);
                }
            }
            foreach (var selectedFile in pDFCreatingToolViewModel.CurrentFiles)
            {
                sourceList.Add(selectedFile.Path);
            }
            return sourceList;
        }

        /// <summary>
        /// Inverse of CovertSetPDFQuality: 50, 75 and 100 map to High, Standard and Low, and any
        /// other number is treated as Standard.
        /// </summary>
        private static CompressionEnum ConvertToCompression(int Quality)
        {
            switch (Quality)
            {
                case 50:
                    return CompressionEnum.High;
                case 75:
                    return CompressionEnum.Standard;
                case 100:
                    return CompressionEnum.Low;
                default:
                    return CompressionEnum.Standard;
            }
        }

        public static void GenerateCommand(EventCommandParameter parameter)
        {
            PDFCreatingToolDialog win = parameter.Parameter as PDFCreatingToolDialog;
            PDFCreatingToolViewModel viewModel = win.DataContext as PDFCreatingToolViewModel;
            // Generation needs a chosen language and at least one source path; otherwise the
            // command returns without a message and the dialog stays open.
            if (viewModel.SelectLanguageOption == null) return;
            List<string> sourceList = GetExportList(viewModel);
            if (sourceList.Count == 0) return;
            viewModel.ServiceModel.Language = viewModel.SelectLanguageOption.DisplayName;
            viewModel.ServiceModel.OutputInfo.OutputFormat = viewModel.OutputFormat.OutputFormatMode;
            // The destination comes from PathHelper given the typed file name, so the path written
            // to ServiceModel may differ from FileName.
            viewModel.ServiceModel.DstPath = PathHelper.CreateNewNameIsExistSameFileName(viewModel.FileName);
            viewModel.ServiceModel.CompressionType = ConvertToCompression(viewModel.Quality);
            VideoManagerViewModel videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            bool islock = false;
            try
            {
                // The export reports success through its bool result. Only on success is the
                // language saved under the key that SetCurrentLanguage reads back later, and the
                // dialog closed; on failure or exception the dialog stays open, and exceptions are
                // only logged.
                islock = ExportApplictionHelper.Instance.Export(sourceList, viewModel.ServiceModel, true, videoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false);
                if (islock)
                {
                    LastSettingHelper.WriteValue("Key_PDFCreate_Language", viewModel.SelectLanguageOption.DisplayName);
                    win.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        public static void InitailizedOutputFormat(PDFCreatingToolViewModel viewModel)
        {
            // Replaces the option list with eight formats in display order; the Text, Word and
            // Excel entries get no DisplayKey.
            viewModel.OutputFormatOptionModels = new ObservableCollection<OutputFormatOptionModel>();
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF, DisplayKey = "Key_OutputFormat_PDFImage" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF_Text, DisplayKey = "Key_OutputFormat_PDFText" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.PDF_Searchable, DisplayKey = "Key_OutputFormat_PDFSearchable" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.TIF, DisplayKey = "Key_OutputFormat_TIF" });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Text });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Word });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Excel });
            viewModel.OutputFormatOptionModels.Add(new OutputFormatOptionModel { OutputFormatMode = OutputFormatEnum.Epub_Text, DisplayKey = "Key_OutputFormat_EpubText" });
        }

        public static void InitailizedLanguageOption(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            // Runs only while the list is null, so the OCR language list is fetched once per view
            // model instance.
            if (pDFCreatingToolViewModel.LanguageOptionModels == null)
            {
                List<IRISRecoginizeLanguageModel> lstLanguage = new List<IRISRecoginizeLanguageModel>();
                CmOCRProcessHelper.GetLanguage(out lstLanguage);
                pDFCreatingToolViewModel.LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();
                // An exception while copying languages is logged and the options added so far are
                // kept, so the list may be partial.
                try
                {
                    foreach (var item in lstLanguage)
                    {
                        pDFCreatingToolViewModel.LanguageOptionModels.Add(new LanguageOptionModel
                        {
                            LanguageKey = item.Key,
                            DisplayName = item.Name
                        });
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                SetCurrentLanguage(pDFCreatingToolViewModel);
            }
        }

        /// <summary>
        /// Chooses the language in this order: the language passed in the current navigation
        /// parameter, then the last one saved by GenerateCommand. If no option has that exact
        /// DisplayName, it falls back to the "Simplified chinese+English" entry and then to the
        /// first option.
        /// </summary>
        private static void SetCurrentLanguage(PDFCreatingToolViewModel pDFCreatingToolViewModel)
        {
            string name;
            var defaultLanguageDisplayName = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation.NavigationParameter.SelectLanguageOption;
            if (defaultLanguageDisplayName == null)
            {
                name = LastSettingHelper.ReadValue<string>("Key_PDFCreate_Language");
            }
            else
            {
                name = defaultLanguageDisplayName.DisplayName;
            }
            var first = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == name);
            if (first != null)
            {
                pDFCreatingToolViewModel.SelectLanguageOption = first;
            }
            else
            {
                var simplifyChinese = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault(x => x.DisplayName == "Simplified chinese+English");
                if (simplifyChinese != null)
                {
                    pDFCreatingToolViewModel.SelectLanguageOption = simplifyChinese;
                }
                else
                {
                    // With an empty option list this leaves SelectLanguageOption null, which makes
                    // GenerateCommand return early.
                    pDFCreatingToolViewModel.SelectLanguageOption = pDFCreatingToolViewModel.LanguageOptionModels.FirstOrDefault();
                }
            }
        }

        internal static void UnSelectedFile(EventCommandParameter obj)
        {
            PDFCreatingToolViewModel viewModel = obj.Parameter as PDFCreatingToolViewModel;
            System.Windows.MessageBox.Show("UnSelected:" + viewModel.CurrentFile.FileNumber);
        }

        /// <summary>
        /// Copies the list view's current multi-selection into CurrentFiles, replacing its earlier
        /// content; GetExportList reads this collection when generating.
        /// </summary>
        internal static void SelectedFile(EventCommandParameter obj)
        {
            System.Windows.Controls.ListView listView = obj.Parameter as System.Windows.Controls.ListView;
            PDFCreatingToolViewModel viewModel = listView.DataContext as PDFCreatingToolViewModel;
            if (viewModel != null)
            {
                viewModel.CurrentFiles.Clear();
                foreach (var item in listView.SelectedItems)
                {
                    viewModel.CurrentFiles.Add(item as FileModel);
                }
            }
        }

        /// <summary>
        /// Sets the language box and the quality control from the chosen format. The language box
        /// is enabled for the searchable, text, Word, Excel and EPUB formats and disabled for image
        /// PDF and TIF.
        /// </summary>
        public static void UpdateControlIsEnabled(PDFCreatingToolViewModel pdfCreatingToolViewModel)
        {
            if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Text ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Text ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Word ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Epub ||
                pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.Epub_Text)
            {
                pdfCreatingToolViewModel.LanguageCmbEnabled = true;
            }
            else
            {
                pdfCreatingToolViewModel.LanguageCmbEnabled = false;
            }
            // Image PDF takes its quality from the image compression setting and searchable PDF
            // from the search compression setting; for example, High gives 50. Every other format
            // is reset to 75 with the quality control disabled.
            if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF)
            {
                pdfCreatingToolViewModel.Quality = CovertSetPDFQuality(ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFImageCompression.CompressionType);
                pdfCreatingToolViewModel.QualityEnable = true;
            }
            else if (pdfCreatingToolViewModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable)
            {
                pdfCreatingToolViewModel.Quality = CovertSetPDFQuality(ViewModelLocator.GetInstance().SettingsViewModel.SelectPDFSearchCompression.CompressionType);
                pdfCreatingToolViewModel.QualityEnable = true;
            }
            else
            {
                pdfCreatingToolViewModel.Quality = 75;
                pdfCreatingToolViewModel.QualityEnable = false;
            }
        }
    }
}
