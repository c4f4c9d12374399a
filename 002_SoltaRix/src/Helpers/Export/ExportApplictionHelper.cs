/*
 * Exports scanned page images, either as images or as PDF, TIF, OCR, speech or Excel output, and
 * reports progress in the shared process window. Export picks a route: the base image exporter, a
 * non-image exporter resolved from the IoC container, or direct PDF/OCR calls. ExcuteExport runs
 * one format and records its outcome in the static isProcessSuccessed flag, which EndExport later
 * reads on the UI thread to publish email or photocopy events, close the window and warn. Progress
 * callbacks receive positions from the OCR helper and marshal them onto the dispatcher into
 * ProcessWindowViewModel. They share the static counters currentPage, processPage and allPage, so
 * overlapping exports would share them too.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Models.Services;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading.Tasks;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System.IO;

namespace SoltaRix.Helpers.Export
{
    /// <summary>
    /// Reached through the eager singleton Instance; BeforeExport, ExportJPG, AddFolder and
    /// SetPDFQuality are called unqualified and come from the base type.
    /// </summary>
    public class ExportApplictionHelper : BaseExport
    {
        /// <summary>
        /// Last page number passed in by a callback. Export and ShowProcessWindow reset it to 1
        /// before a run.
        /// </summary>
        private static int currentPage = 1;
        /// <summary>
        /// Last progress position pushed to the view model. Callbacks skip the dispatcher update
        /// when a report carries the same position again.
        /// </summary>
        private static int processPage = 0;
        /// <summary>
        /// Set by the cancel action built in ShowProcessWindow. EndExport reads it to suppress the
        /// failure warning and then clears it.
        /// </summary>
        private static bool isCancel = false;
        /// <summary>
        /// Total page count used as the denominator in every "page of total" text. It is set from
        /// the source list count.
        /// </summary>
        public static int allPage = 0;
        /// <summary>
        /// Outcome of the last ExcuteExport. It is reset to true at the start of that method and
        /// again after EndExport shows its warning.
        /// </summary>
        public static bool isProcessSuccessed = true;

        /// <summary>
        /// Held in static fields so the delegates handed to CmOCRProcessHelper stay referenced
        /// after ExcuteExportForExcelJPG returns.
        /// </summary>
        private static ProgressCallBack callBack;
        private static OldProgressCallBack oldJPGcallBack;

        private static ExportApplictionHelper instance = new ExportApplictionHelper();
        public static ExportApplictionHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Single-bar progress callback: pos is the bar value and page is the current page. For
        /// example, page 3 with allPage 10 gives PageContent "3", the localized middle text and
        /// then "10". The UI update is queued with BeginInvoke, and processPage changes only when
        /// the queued action runs, so repeated reports can queue several updates first.
        /// </summary>
        public Boolean OldProgressCallBackHandler(int pos, int page, int state)
        {
            ProcessWindowViewModel Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    currentPage = page;
                    var dic = LanguageHelper.CurrentPackage;
                    Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    processPage = pos;
                    Vm.ProgressValue = processPage;
                }));
            }
            // State 2 marks completion: the position indicator is shown and cancel is disabled.
            // These properties are set on the calling thread, not through the dispatcher.
            if (state == 2)
            {
                Vm.IsShowProPos = true;
                Vm.CancelIsEnabled = false;
            }
            return true;
        }
        /// <summary>
        /// Same as the handler above but without page text. Cancel is re-enabled for any state
        /// other than 2, so a later non-final report turns it back on.
        /// </summary>
        public Boolean OldProgressCallBackHandlerForID(int pos, int page, int state)
        {
            ProcessWindowViewModel Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    currentPage = page;
                    var dic = LanguageHelper.CurrentPackage;
                    processPage = pos;
                    Vm.ProgressValue = processPage;
                }));
            }
            if (state == 2)
            {
                Vm.CancelIsEnabled = false;
            }
            else
            {
                Vm.CancelIsEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// Four-bar callback. nThreadIndex 0, 1 and 2 select the first three bars, and any other
        /// value, including negative ones, goes to the fourth. Invoke is synchronous, so the
        /// reporting thread blocks until the UI is updated. processPage is shared by all threads,
        /// so a report whose pos equals the last one from another thread is skipped.
        /// </summary>
        public Boolean ProgressCallBackHandler(int pos, int page, int state, int nThreadIndex)
        {
            ProcessWindowViewModel Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            var dic = LanguageHelper.CurrentPackage;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (nThreadIndex == 0)
                    {
                        currentPage = page;
                        Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                        processPage = pos;
                        Vm.ProgressValue = processPage;
                    }
                    else if (nThreadIndex == 1)
                    {
                        currentPage = page;
                        Vm.SecondPageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                        processPage = pos;
                        Vm.SecondProgressValue = processPage;
                    }
                    else if (nThreadIndex == 2)
                    {
                        currentPage = page;
                        Vm.ThreePageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                        processPage = pos;
                        Vm.ThreeProgressValue = processPage;
                    }
                    else
                    {
                        currentPage = page;
                        Vm.FourPageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                        processPage = pos;
                        Vm.FourProgressValue = processPage;
                    }
                }));
            }
            // On completion, every bar's text is set to total of total (e.g. 10 of 10), whichever
            // thread finished. processPage takes pos in every branch.
            if (state == 2)
            {
                Vm.IsShowProPos = true;
                if (nThreadIndex == 0)
                {
                    processPage = pos;
                }
                else if (nThreadIndex == 1)
                {
                    processPage = pos;
                }
                else if (nThreadIndex == 2)
                {
                    processPage = pos;
                }
                else
                {
                    processPage = pos;
                }
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Vm.PageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.SecondPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.ThreePageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.FourPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                }));
            }
            return true;
        }

        /// <summary>
        /// Four-bar variant that updates only the bar values until completion. On state 2 it
        /// disables cancel and fills all four texts on the dispatcher. Any other state re-enables
        /// cancel from the calling thread.
        /// </summary>
        public Boolean ProgressCallBackHandlerForID(int pos, int page, int state, int nThreadIndex)
        {
            ProcessWindowViewModel Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            var dic = LanguageHelper.CurrentPackage;
            if (processPage != pos)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (nThreadIndex == 0)
                    {
                        currentPage = page;
                        processPage = pos;
                        Vm.ProgressValue = processPage;
                    }
                    else if (nThreadIndex == 1)
                    {
                        currentPage = page;
                        processPage = pos;
                        Vm.SecondProgressValue = processPage;
                    }
                    else if (nThreadIndex == 2)
                    {
                        currentPage = page;
                        processPage = pos;
                        Vm.ThreeProgressValue = processPage;
                    }
                    else
                    {
                        currentPage = page;
                        processPage = pos;
                        Vm.FourProgressValue = processPage;
                    }
                }));
            }
            if (state == 2)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    Vm.CancelIsEnabled = false;
                    Vm.PageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.SecondPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.ThreePageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                    Vm.FourPageContent = allPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                }));
            }
            else
            {
                Vm.CancelIsEnabled = true;
            }
            return true;
        }

        /// <summary>
        /// No-op callback that accepts every report.
        /// </summary>
        public Boolean ProgressCallBackNothing(int pos, int page, int state)
        {
            return true;
        }

        /// <summary>
        /// Returns false when no file extension is found for the format or when any exception is
        /// caught. With isShowProcess false, the result stays true unless an exception is thrown,
        /// because the PDF and OCR calls' return values are not checked.
        /// </summary>
        public Boolean Export(
            List<String> srcPathList,
            ServiceModel serviceModel,
            bool isShowProcess,
            VideoManagerViewModel videoManagerViewModel,
            Window view,
            Int32 type,
            bool isShowWin = true,
            bool isOpenTTS = false)
        {
            Boolean result = true;
            try
            {
                BeforeExport();
                // Counters are reset before any callback can fire, so the progress text starts at
                // page 1 of the list count.
                allPage = srcPathList.Count();
                currentPage = 1;
                processPage = 0;
                ServiceOutputImageModel outputInfo = serviceModel.OutputInfo;
                if (isShowProcess)
                {
                    // Image services go to the base image exporter unless the format is TIF. TIF
                    // images and all non-image services use the non-image exporter.
                    if (serviceModel.IsImage && serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.TIF)
                    {
                        result = ExportJPG(srcPathList, serviceModel, videoManagerViewModel, false, true, isShowWin);
                    }
                    else
                    {
                        string destPath = "";
                        // With no destination set, one is built from the format's extension, and
                        // the multi-output flag is chosen by FileHelper. The path is stored back
                        // on serviceModel so later steps use the same file.
                        if (String.IsNullOrEmpty(serviceModel.DstPath))
                        {
                            var fileExtension = LanleVel.MVVM.Framework.IocContainer.Resolve<IFileExtension>();
                            String extensionName = "";
                            if (FileHelper.CheckIsMultiOutputFormat(outputInfo.OutputFormat))
                            {
                                extensionName = fileExtension.GetExtensionNameFromType(outputInfo.OutputFormat, true);
                            }
                            else
                            {
                                extensionName = fileExtension.GetExtensionNameFromType(outputInfo.OutputFormat, false);
                            }
                            // No known extension means nothing to export: the device preview is
                            // paused and false is returned before any work.
                            if (string.IsNullOrEmpty(extensionName))
                            {
                                DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                                return false;
                            }
                            else
                            {
                                destPath = PathHelper.CreateFileFullPath(serviceModel, extensionName, false);
                                serviceModel.DstPath = destPath;
                            }

                        }
                        else
                        {
                            destPath = serviceModel.DstPath;
                        }

                        // Defaults to Barcode. When ChildPath is a substring of a hotkey setting
                        // key, the Type_Key value of the first matching key, in dictionary order,
                        // is parsed. Enum.Parse throws on an unknown name, which the outer catch
                        // turns into false.
                        var hotkeyItemNagivation = Enums.NavigationEnum.Barcode;
                        if (serviceModel.ChildPath != null && LastSettingHelper.HotKeyLastsetting.Keys.Any(s => s.Contains(serviceModel.ChildPath)))
                        {
                            hotkeyItemNagivation = (Enums.NavigationEnum)Enum.Parse(typeof(Enums.NavigationEnum), LastSettingHelper.HotKeyLastsetting.First(s => s.Key.Contains(serviceModel.ChildPath)).Value["Type_Key"]);
                        }

                        var iexportNoneImage = LanleVel.MVVM.Framework.IocContainer.Resolve<IExportNoneImage>();
                        string ttsName = string.Empty;
                        // When speech output is on, a WAV file name is derived from the last
                        // source path with the current naming settings.
                        if (isOpenTTS)
                        {
                            ttsName = LanleVel.MVVM.Framework.IocContainer.Resolve<IImageOutputFormat>()
                                                                          .ImageOutputFormatByPath(
                                                                           srcPathList.Last(),
                                                                           serviceModel.CurrentNavigationFolderPath,
                                                                           serviceModel.OutputInfo.Prefix,
                                                                           serviceModel.OutputInfo.NameFormat,
                                                                           OutputFormatEnum.Wav,
                                                                           serviceModel.xDPI, serviceModel.yDPI);
                        }

                        result = iexportNoneImage.Export(serviceModel.GUID,
                                                         serviceModel.Navigation,
                                                                       hotkeyItemNagivation,
                                                                       srcPathList,
                                                                       outputInfo.OutputFormat,
                                                                       destPath,
                                                                       serviceModel.Language,
                                                                       view, serviceModel, serviceModel.IsUseIHQC,
                                                                       serviceModel.CompressionType,
                                                                       videoManagerViewModel,
                                                                       type,
                                                                       ttsName);
                    }
                }
                else
                {
                    // Without a progress window, PDF builds an image PDF and every other format
                    // goes straight to OCR at DstPath.
                    switch (outputInfo.OutputFormat)
                    {
                        case OutputFormatEnum.PDF:
                            PdfTifCreateHelper.PDF_Image_Create(
                                          srcPathList,
                                            serviceModel.DstPath,
                                          SetPDFQuality(serviceModel.CompressionType));
                            break;
                        default:
                            CmOCRProcessHelper.ProcessOCR(
                                 srcPathList,
                                 serviceModel.DstPath,
                                serviceModel.Language);
                            break;
                    }
                    DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the export is reported as failed.
                LogHelper.LogError(ex);
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Creates the plain process window first, which PDF, JPG and TIF keep. Other formats
        /// replace it with a cancellable window that starts at "0 of N": the OCR window with a page
        /// count when type is 0, the generic one otherwise. Cancelling runs the caller's action,
        /// stops OCR and sets isCancel.
        /// </summary>
        public Window ShowProcessWindow(Window parent, SoltaRix.Enums.OutputFormatEnum outputFormat, List<String> srcPathList, Action action, bool showIndeterminate, int type)
        {
            var dic = LanguageHelper.CurrentPackage;
            IProcessWindowFactory processWindowFactory = LanleVel.MVVM.Framework.IocContainer.Resolve<IProcessWindowFactory>();
            String exporting = dic["EXPORTTIPTITLEKEY"] + "...";
            var processWindow = processWindowFactory.CreateOnlyProcessWindow(
                exporting,
                ViewModelLocator.MainViewInstance,
                true);
            // Image formats leave currentPage and allPage untouched here; Export has already set
            // them.
            if (outputFormat == OutputFormatEnum.PDF || outputFormat == OutputFormatEnum.JPG || outputFormat == OutputFormatEnum.TIF)
            {
            }
            else
            {
                allPage = srcPathList.Count();
                currentPage = 1;
                string txt = (0 + dic["EXPORTTIPMIDDLEKEY"] + allPage.ToString());
                if (type == 0)
                {
                    processWindow = processWindowFactory.CreateProcessOCRWindow(exporting, parent, txt,
                        new Action(() =>
                        {
                            if (action != null)
                                action();
                            CmOCRProcessHelper.StopProcess();
                            isCancel = true;
                        }),
                        showIndeterminate,
                        allPage);
                }
                else
                {
                    processWindow = processWindowFactory.CreateProcessWindow(exporting, parent, txt,
                    new Action(() =>
                    {
                        if (action != null)
                            action();
                        CmOCRProcessHelper.StopProcess();
                        isCancel = true;
                    }),
                    showIndeterminate);
                }
            }
            processWindow.Show();
            return processWindow;
        }
        /// <summary>
        /// Chooses two integer parameters for the OCR PDF writer. For example, searchable PDF with
        /// IHQC and Low gives (4, 8); without IHQC and Standard it gives (1, 180). Formats other
        /// than searchable and text PDF set nothing.
        /// </summary>
        public void SetPDFCompression(OutputFormatEnum outputFormat, bool isIHQC, CompressionEnum compressionType)
        {
            if (outputFormat == OutputFormatEnum.PDF_Searchable)
            {
                if (isIHQC)
                {
                    // Disable_IHQC is only checked when isIHQC is true. With IHQC off it matches
                    // no branch and keeps the default.
                    if (compressionType == CompressionEnum.Disable_IHQC)
                    {
                        CmOCRProcessHelper.SetPdfParameter(1, 200);
                    }
                    else
                    {
                        int n = 5;
                        if (compressionType == CompressionEnum.High)
                        {
                            n = 2;
                        }
                        else if (compressionType == CompressionEnum.Standard)
                        {
                            n = 5;
                        }
                        else if (compressionType == CompressionEnum.Low)
                        {
                            n = 8;
                        }
                        CmOCRProcessHelper.SetPdfParameter(4, n);
                    }
                }
                else
                {
                    //默认100
                    int n = 100;
                    if (compressionType == CompressionEnum.High)
                    {
                        n = 100;
                    }
                    else if (compressionType == CompressionEnum.Standard)
                    {
                        n = 180;
                    }
                    else if (compressionType == CompressionEnum.Low)
                    {
                        n = 250;
                    }
                    CmOCRProcessHelper.SetPdfParameter(1, n);
                }
            }
            else if (outputFormat == OutputFormatEnum.PDF_Text)
            {
                CmOCRProcessHelper.SetPdfParameter(2, 200);
            }
        }
        /// <summary>
        /// Set true once any page is appended to the workbook. The completion handler then
        /// announces the workbook file to the folder view.
        /// </summary>
        private static bool isWriteExcel = false;
        /// <summary>
        /// Registers the progress callback that matches type, shows the window and starts
        /// ExportForExcelJPG on a background task. It returns at once, so the returned value is set
        /// before the task runs and is not updated by it. Failures registering the callback are
        /// logged and the export still starts.
        /// </summary>
        public bool ExcuteExportForExcelJPG(ServiceModel serviceModel, List<string> srcList, string excelName, bool isExportJpg, string sheetName, List<string> headerList,
            Int32 type)
        {
            bool result = false;

            isWriteExcel = false;
            try
            {
                if (type == 0)
                {
                    callBack = new ProgressCallBack(ProgressCallBackHandlerForID);
                    CmOCRProcessHelper.GetProcessProgress(callBack);
                }
                else
                {
                    oldJPGcallBack = new OldProgressCallBack(OldProgressCallBackHandlerForID);
                    CmOCRProcessHelper.GetOldProcessProgress(oldJPGcallBack);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

            // The window is created before the task starts, so progress reports have a view model
            // to update.
            var processWindow = this.ShowProcessWindow(ViewModelLocator.MainViewInstance, serviceModel.OutputInfo.OutputFormat, srcList, null, false, type);

            Task.Factory.StartNew(() =>
            {
                try
                {
                    ExportForExcelJPG(serviceModel, srcList, excelName, isExportJpg, sheetName, headerList);
                    // Completion runs on the UI thread: it pauses the preview if a video manager
                    // exists and closes the window. It adds the workbook path to the folder only
                    // if isWriteExcel shows a row was written.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (ViewModelLocator.GetInstance().VideoManagerViewModel != null)
                        {
                            DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                        }
                        processWindow.Close();
                        if (isWriteExcel)
                        {
                            var folderAddItemEventArg = new FolderAddItemEventArg(String.Empty);
                            folderAddItemEventArg.InitalizationWhenExistFile(Path.Combine(serviceModel.CurrentNavigationFolderPath, excelName), false);
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, folderAddItemEventArg);
                            CommandManager.InvalidateRequerySuggested();
                        }
                    }));
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            });

            processWindow.Show();
            return result;
        }
        /// <summary>
        /// Two-argument progress used by the Excel path. The allPage parameter hides the static
        /// field, so the text uses the total passed in. ProgressValue shows the static processPage,
        /// which this overload does not change.
        /// </summary>
        public bool ProgressCallBackHandlerForID(int page, int allPage)
        {
            ProcessWindowViewModel Vm = ViewModelLocator.GetInstance().ProcessWindowViewModel;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                currentPage = page;
                var dic = LanguageHelper.CurrentPackage;
                Vm.PageContent = currentPage + dic["EXPORTTIPMIDDLEKEY"] + allPage;
                Vm.ProgressValue = processPage;
            }));
            return true;
        }
        /// <summary>
        /// OCRs each source to a .txt file beside it, reads the text back and appends it as a row.
        /// It returns false for a null or empty list and true after the loop, even if some pages
        /// failed. Per-page exceptions are logged and the loop moves on.
        /// </summary>
        public bool ExportForExcelJPG(ServiceModel serviceModel, List<string> srcList, string excelName, bool isExportJpg, string sheetName, List<string> headerList)
        {
            bool result = false;
            try
            {
                if (srcList == null || srcList.Count < 1)
                {
                    return false;
                }
                List<string> path = new List<string>();
                string txtName = string.Empty;
                string newName = string.Empty;
                // The counter is shown once before the first page (1) and then after each page
                // finishes (2, 3 and so on), because each call post-increments it.
                int index = 1;
                int total = srcList.Count();
                if (total > 0)
                {
                    ProgressCallBackHandlerForID(index++, total);
                }
                bool detectResult = false;
                foreach (var src in srcList)
                {
                    path.Clear();
                    path.Add(src);
                    try
                    {
                        // Replace swaps every occurrence of the extension text in the path, e.g.
                        // "scan.jpg" becomes "scan.txt". After OCR succeeds, txtName is reused to
                        // hold the recognized text with trailing whitespace removed.
                        txtName = src.Replace(Path.GetExtension(src), ".txt");
                        detectResult = CmOCRProcessHelper.ProcessOCR(path, txtName, serviceModel.Language);
                        if (detectResult)
                        {
                            txtName = File.ReadAllText(txtName).TrimEnd();
                            // With isExportJpg, the image is also written under the naming
                            // settings and added to the folder view, and the row includes that
                            // image name. Otherwise only the text goes into the workbook with an
                            // empty header list.
                            if (isExportJpg)
                            {
                                newName = LanleVel.MVVM.Framework.IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatByPath(
                                      src, serviceModel.CurrentNavigationFolderPath,
                                      serviceModel.OutputInfo.Prefix,
                                      serviceModel.OutputInfo.NameFormat,
                                      serviceModel.OutputInfo.OutputFormat,
                                      serviceModel.xDPI, serviceModel.yDPI);

                                FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, txtName, newName, excelName, sheetName, headerList);
                                AddFolder(newName, true);
                            }
                            else
                            {
                                ExcelHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, txtName, excelName, sheetName, new List<string>());
                            }
                            isWriteExcel = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex);
                    }
                    finally
                    {
                        // The progress update runs even when a page failed, so the counter
                        // advances for every source. Invoke at SystemIdle makes this background
                        // thread wait until the UI is idle.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action
                            (
                                 () =>
                                 {
                                     ProgressCallBackHandlerForID(index++, total);
                                 }
                             ));
                    }

                }
                result = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Runs one export synchronously and stores the outcome in isProcessSuccessed for
        /// EndExport. PDF, TIF and OCR outputs are added to the folder view only on success. JPG
        /// does nothing here. Wav and MP3 turn off orientation handling and add no file.
        /// </summary>
        public void ExcuteExport(OutputFormatEnum outputFormat, List<String> srcList, string destPath,
            CompressionEnum compression, string language)
        {
            isProcessSuccessed = true;
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF:
                    Boolean isPdfExport = PdfTifCreateHelper.PDF_Image_Create(
                               srcList,
                                 destPath,
                               SetPDFQuality(compression));
                    if (isPdfExport)
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
                case OutputFormatEnum.TIF:
                    Boolean isTifExport = PdfTifCreateHelper.TIFCreate(
                            srcList,
                            destPath);
                    if (isTifExport)
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
                case OutputFormatEnum.JPG:
                    break;
                case OutputFormatEnum.Wav:
                case OutputFormatEnum.MP3:
                    CmOCRProcessHelper.OpenOrientationInExport(false);
                    isProcessSuccessed = CmOCRProcessHelper.ProcessTTSOCR(srcList, language);
                    break;
                default:
                    Boolean isOCRExcute = false;
                    CmOCRProcessHelper.OpenOrientationInExport(false);
                    isOCRExcute = CmOCRProcessHelper.ProcessOCR(
                     srcList,
                       destPath,
                       language);
                    if (isOCRExcute)
                    {
                        AddFolder(destPath, false);
                    }
                    else
                    {
                        isProcessSuccessed = false;
                    }
                    break;
            }
        }
        /// <summary>
        /// Queued on the dispatcher. Email wins over Photocopy when both match, and neither event
        /// is published for an empty destPath. The failure warning appears only when the run failed
        /// and was not cancelled. isCancel is cleared on both the normal and the exception path.
        /// </summary>
        public void EndExport(Enums.NavigationEnum hotkeyItemNagivation, Enums.NavigationEnum navigation, String GUID,
            Window processWindow,
            string destPath,
              List<string> srcList)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if ((hotkeyItemNagivation == Enums.NavigationEnum.Email || navigation == Enums.NavigationEnum.Email) && !String.IsNullOrEmpty(destPath))
                    {
                        EventAggregator<HotKeyEmailExportEventArgs>.Instance.Publish(
                            GUID,
                            new HotKeyEmailExportEventArgs()
                            {
                                IsExportSuccess = isProcessSuccessed,
                                DestPath = destPath,
                                SrcPathList = srcList
                            });
                    }
                    else if ((hotkeyItemNagivation == Enums.NavigationEnum.Photocopy || navigation == Enums.NavigationEnum.Photocopy)
                        && !String.IsNullOrEmpty(destPath))
                    {
                        EventAggregator<PhotocopyExportEventArgs>.Instance.Publish(
                            GUID,
                            new PhotocopyExportEventArgs()
                            {
                                IsExportSuccess = isProcessSuccessed,
                                DestPath = destPath,
                                SrcPathList = srcList
                            });
                    }
                    DeviceOpManager.PauseDevice(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene, true);
                    processWindow.Close();
                    CommandManager.InvalidateRequerySuggested();
                    if (!isProcessSuccessed && !isCancel)
                    {
                        ShowDialogHelper.ShowWarnMessage();
                        isProcessSuccessed = true;
                    }

                    isCancel = false;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    isCancel = false;
                }
            }));
        }
        /// <summary>
        /// Creates and shows the window through Dispatcher.Invoke, which runs inline when called on
        /// the UI thread. OutputImage then runs on the calling thread, and the window is closed
        /// afterwards.
        /// </summary>
        public void SyncExportJPG(
            List<String> srcPathList,
            ServiceModel serviceModel)
        {
            IProcessWindowFactory processWindowFactory = null;
            Window processWindow = null;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var dic = LanguageHelper.CurrentPackage;
                processWindowFactory = LanleVel.MVVM.Framework.IocContainer.Resolve<IProcessWindowFactory>();
                processWindow = processWindowFactory.CreateOnlyProcessWindow(dic["EXPORTTIPTITLEKEY"] + "...",
                      ViewModelLocator.MainViewInstance, true);
                processWindow.Show();
            }));
            // processWindowFactory was assigned inside the invoked action, so it is set by the
            // time OutputImage uses it for progress.
            OutputImage(srcPathList, serviceModel, processWindowFactory);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                processWindow.Close();
            }));
        }
        /// <summary>
        /// Writes each source as an output image named by the service settings, adds it to the
        /// folder view and collects the names. A failing source is logged and skipped, along with
        /// its progress update. Progress is i/(count-1)*100; for example, 5 sources give 0, 25, 50,
        /// 75 and 100.
        /// </summary>
        protected override void OutputImage(List<string> srcPathList, ServiceModel serviceModel, IProcessWindowFactory processWindowFactory)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < srcPathList.Count(); i++)
            {
                try
                {
                    String name = LanleVel.MVVM.Framework.IocContainer.Resolve<IImageOutputFormat>()
                                                                      .ImageOutputFormatByPath(
                                                                       srcPathList[i],
                                                                       serviceModel.CurrentNavigationFolderPath,
                                                                       serviceModel.OutputInfo.Prefix,
                                                                       serviceModel.OutputInfo.NameFormat,
                                                                       serviceModel.OutputInfo.OutputFormat,
                                                                       serviceModel.xDPI, serviceModel.yDPI);
                    AddFolder(name, true);
                    names.Add(name);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                    continue;
                }
                Application.Current.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action
                               (
                                    () =>
                                    {
                                        processWindowFactory.UpdaetProcessValue((double)(i) / (srcPathList.Count() - 1) * 100);
                                    }
                                ));
            }
            // The photocopy page prints the pages it exported, as EndExport has it print a file of
            // another format.
            if (serviceModel.Navigation == Enums.NavigationEnum.Photocopy && names.Count > 0)
            {
                // Queued rather than invoked, so OutputImage returns without waiting for the
                // photocopy subscribers.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    EventAggregator<PhotocopyExportEventArgs>.Instance.Publish(serviceModel.GUID, new PhotocopyExportEventArgs()
                    {
                        IsExportSuccess = true,
                        DestPathList = names,
                        SrcPathList = srcPathList
                    })));
            }
        }
    }
}
