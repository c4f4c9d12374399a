/*
 * Runs the barcode capture mode of the navigation bar. It restores saved choices into option
 * lists, keeps scan mode, code format, naming, cropping and output options consistent with each
 * other, and writes those choices back in WriteLastSetting. A capture goes through BeforeCapture,
 * which reserves temporary page paths and preview items for each crop rectangle, then Capture or
 * CaptureM, then AfterCapture, which queues the ServiceModel with its preview keys in two static
 * collections and starts a BackgroundWorker. The worker empties that queue one model at a time: it
 * loads the image, reads codes page by page, saves the pages and sends the codes to image files, a
 * text list, an Excel list or a PDF. The static folderPreviews list is shared by BeforeCapture and
 * AfterCapture, so for one capture they must run in that order, and tmpVm links the timing
 * callback to the view model that started timing.
 */
using System.Collections.ObjectModel;
using SoltaRix.Enums;
using SoltaRix.Models;
using System.IO;
using System.Linq;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Services.Navigation;
using SoltaRix.EventHandlers.TempFile;
using System.Windows;
using SoltaRix.Helpers;
using SoltaRix.Models.Services;
using System;
using System.Threading.Tasks;
using LanleVel.MVVM.Framework;
using SoltaRix.Services;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using LanleVel.MVVM;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Navigation;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.EventHandlers.NavigationBar;
using LanleVel.Log;
using SoltaRix.ViewModels.VideoManager;
using System.ComponentModel;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    /// <summary>
    /// Every member is static, so the work queue, the icon cache, the preview key list and tmpVm
    /// are shared by every view model passed in.
    /// </summary>
    public class BarcodeNavigationViewModelService
    {
        /// <summary>
        /// 初始化矩形
        /// </summary>
        public static void InitialiedRect(BarcodeNavigationViewModel barcodeVm)
        {
            // The preview size and the four corners are all loaded first, and
            // InitilizationBarcodeRect is called only after all ten values are set. These keys
            // match the ones WriteLastSetting stores.
            barcodeVm.VideoParameter.LastSettingHeight = LastSettingHelper.ReadValue<double>("Key_Software_PreviewHeight");
            barcodeVm.VideoParameter.LastSettingWidth = LastSettingHelper.ReadValue<double>("Key_Software_PreviewWidth");
            barcodeVm.VideoParameter.BarcodeLeftTopPointX = LastSettingHelper.ReadValue<double>("Barcode_LeftTopX");
            barcodeVm.VideoParameter.BarcodeLeftTopPointY = LastSettingHelper.ReadValue<double>("Barcode_LeftTopY");
            barcodeVm.VideoParameter.BarcodeLeftBottomPointX = LastSettingHelper.ReadValue<double>("Barcode_LeftBottomX");
            barcodeVm.VideoParameter.BarcodeLeftBottomPointY = LastSettingHelper.ReadValue<double>("Barcode_LeftBottomY");
            barcodeVm.VideoParameter.BarcodeRightTopPointX = LastSettingHelper.ReadValue<double>("Barcode_RightTopX");
            barcodeVm.VideoParameter.BarcodeRightTopPointY = LastSettingHelper.ReadValue<double>("Barcode_RightTopY");
            barcodeVm.VideoParameter.BarcodeRightBottomPointX = LastSettingHelper.ReadValue<double>("Barcode_RightBottomX");
            barcodeVm.VideoParameter.BarcodeRightBottomPointY = LastSettingHelper.ReadValue<double>("Barcode_RightBottomY");
            barcodeVm.VideoParameter.InitilizationBarcodeRect();
        }

        public static void InitailizedPrefix(BarcodeNavigationViewModel barcodeVm)
        {
            // A missing prefix and a saved empty prefix both fall back to "IMG_", so a named
            // output file always gets some prefix.
            barcodeVm.BarcodeParameter.Prefix = LastSettingHelper.ReadValue<string>("Barcode_Prefix");
            if (string.IsNullOrEmpty(barcodeVm.BarcodeParameter.Prefix))
                barcodeVm.BarcodeParameter.Prefix = "IMG_";
        }

        public static void InitializedModel(BarcodeNavigationViewModel barcodeVm)
        {
            // Run this before the other Initialize methods, because they write into
            // BarcodeParameter and this replaces it. NavigationParameter and the toolbar's
            // NavigationParameterModel point to the same new object, so a change made through any
            // one of the three is seen through the others.
            barcodeVm.Navigation = NavigationEnum.Barcode;
            barcodeVm.InitModel();
            barcodeVm.BarcodeParameter = new BarcodeParameterModel();
            barcodeVm.NavigationParameter = barcodeVm.BarcodeParameter;
            barcodeVm.ToolBarParameter.NavigationParameterModel = barcodeVm.BarcodeParameter;

            // DoWork receives the view model as its argument through RunWorkerAsync(barcodeVm),
            // because the handler is static and holds no reference of its own.
            barcodeVm.FolderImageProcessThread = new BackgroundWorker();
            barcodeVm.FolderImageProcessThread.DoWork += new DoWorkEventHandler(FolderImageProcessThread_DoWork);
            barcodeVm.FolderImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a capture was queued while the worker was finishing.
            barcodeVm.FolderImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                // Without this, an item that was added after the DoWork loop last found the queue
                // empty would sit there until the next capture started the worker.
                if (folderWaitProcessPath.Count > 0 && !barcodeVm.FolderImageProcessThread.IsBusy)
                    barcodeVm.FolderImageProcessThread.RunWorkerAsync(barcodeVm);
            };
        }

        /// <summary>
        /// Processes queued captures in first-in, first-out order. Each pass takes the oldest
        /// source path, finds its ServiceModel and preview keys, and handles each page of that
        /// model. The loop stops only when the path list is empty.
        /// </summary>
        private static void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            BarcodeNavigationViewModel barcodeVm = e.Argument as BarcodeNavigationViewModel;
            while (folderWaitProcessPath.Count > 0)
            {
                // Set again for every item because AfterCapture also sets it, and it is cleared
                // only after the whole queue has been drained.
                barcodeVm.IsImageProcess = true;
                KeyValuePair<ServiceModel, List<string>> keyVauleItem = new KeyValuePair<ServiceModel, List<string>>();
                lock (folderWaitProcessPath)
                {
                    // The model is found by matching its SrcPath against the oldest queued path.
                    // The lookup and the removal share the lock that AddToWaitProcess uses, so the
                    // list and the dictionary change together.
                    keyVauleItem = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0)
                        folderWaitProcessPath.RemoveAt(0);
                }
                // Key is the model queued by AfterCapture. Value is the list of preview keys that
                // BeforeCapture created for it.
                ServiceModel serviceModel = keyVauleItem.Key;
                List<string> folderModel = keyVauleItem.Value;
                try
                {
                    // The source image is loaded here, on the worker thread, before
                    // pre-processing. Pre-processing receives the current preview resolution of
                    // the main device.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, barcodeVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, barcodeVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                    List<string> bars = new List<string>();
                    List<string> pdfBars = new List<string>();
                    // There is one pass for each temporary page path, which means one pass for
                    // each crop rectangle prepared in BeforeCapture. The index i selects the
                    // matching entries in DstList, DstPathList and the preview key list.
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        // A begin event is published only when a preview key exists for this page.
                        // With the single key that the PDF branch of BeforeCapture creates, only
                        // page 0 publishes.
                        ApplicationHelper.Invoke(() =>
                        {
                            if (i < folderModel.Count)
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[i]));
                        });
                        // bars holds the current page's codes. The codes of every page are also
                        // collected in page order, and those are what the PDF step uses.
                        bars = BarcodeRecognize(serviceModel, barcodeVm.BarcodeParameter.BarcodeScan.ScanMode, serviceModel.DstList[i]);
                        pdfBars.AddRange(bars);
                        // The page is processed in place in DstList[i], and the next line saves it
                        // with the model's DPI to its temporary path.
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, 0);
                        SoltaRix.Helpers.ImageManager.ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);
                        // When there are fewer keys than pages, results are reported against the
                        // first key. For example, a PDF with three rectangles has one key, so
                        // pages 1 and 2 use key 0.
                        int itemIndex = i;
                        if (folderModel.Count <= i)
                            itemIndex = 0;
                        // An empty result happens only when recognition actually ran and found
                        // nothing. The placeholder branch of BarcodeRecognize always returns one
                        // entry.
                        if (bars.Count == 0)
                        {
                            NoBarcodeExcute(serviceModel, folderModel[itemIndex]);
                        }
                        else
                        {
                            // For PDF output, per-page handling is skipped. The collected codes
                            // are handled once, after the loop, by BarcodeExcuteWhenPDFOutPut.
                            if (serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PDF)
                            {
                                BarcodeExcute(bars, serviceModel, i, folderModel[itemIndex]);
                            }
                        }
                        ApplicationHelper.Invoke(() =>
                        {
                            // Per-page end events are sent only when the model has several preview
                            // keys. A model with a single key is ended in the finally block
                            // instead.
                            if (i < folderModel.Count && folderModel.Count > 1)
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel[i], false));
                        });
                    }
                    // This does nothing unless the output is PDF and at least one code, or the
                    // placeholder, was collected.
                    BarcodeExcuteWhenPDFOutPut(serviceModel, pdfBars, barcodeVm);
                }
                catch (Exception ex)
                {
                    // A failure is logged and the loop goes on with the next queued capture. The
                    // finally block below still tidies up the failed item.
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // The dictionary entry is removed even after a failure. The path was already
                    // taken out of the list inside the lock above.
                    RemoveWaitProcessList(serviceModel);
                    // Queuing the source for saving, disposing the model and clearing memory run
                    // on a thread-pool task, so the worker can move on to the next item. SrcPath
                    // is read before Dispose is called.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        SoltaRix.Helpers.User32Helper.ClearMemory();
                    });
                    ApplicationHelper.Invoke(() =>
                    {
                        // Every preview key gets a final end event, including when an exception
                        // stopped the page loop early.
                        folderModel.ForEach(x => EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(x, false)));
                    });
                }
            }
            barcodeVm.IsImageProcess = false;
        }

        internal static void InitFileTypeIconDictionary()
        {
            // The cache is filled only once. Later calls return at once because the dictionary
            // already has entries.
            if (_dicFileTypeIcon.Count > 0)
                return;
            string imageFolderPath = @"pack://application:,,,/ShopResource;component/Images/Schemes/";

            Uri barcode = new Uri(imageFolderPath + "barcodescheme.png", UriKind.RelativeOrAbsolute);
            // Keys are the enum names as strings: the two code formats and the URLAccess scan
            // mode. These are exactly the keys SetLogo looks up.
            _dicFileTypeIcon.Add(BarCodeFormatEnum.D1Barcode.ToString(), new BitmapImage(barcode));

            barcode = new Uri(imageFolderPath + "QRLogo.png", UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(BarCodeFormatEnum.D2Barcode.ToString(), new BitmapImage(barcode));

            barcode = new Uri(imageFolderPath + "URLAccessLogo.png", UriKind.RelativeOrAbsolute);
            _dicFileTypeIcon.Add(BarcodeScanEnum.URLAccess.ToString(), new BitmapImage(barcode));
        }

        /// <summary>
        /// InitFileTypeIconDictionary must have run first. The dictionary indexer throws
        /// KeyNotFoundException for a missing key.
        /// </summary>
        public static void SetLogo(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // URL access mode takes precedence, so its icon is shown whatever the code format is.
            // NavigationParameter and BarcodeParameter are the same object after InitializedModel.
            if (barcodeNavigationViewModel.NavigationParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
            {
                barcodeNavigationViewModel.SechemeLogoIcon = _dicFileTypeIcon[BarcodeScanEnum.URLAccess.ToString()];
            }
            else
            {
                barcodeNavigationViewModel.SechemeLogoIcon = _dicFileTypeIcon[barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat.ToString()];
            }
        }

        private static void BarcodeExcuteWhenPDFOutPut(ServiceModel serviceModel, List<string> barcodes, BarcodeNavigationViewModel barcodeVm)
        {
            if (barcodes.Count > 0)
            {
                // Only the first collected code is used, which is the first code found on the
                // first page that had any. It becomes the PDF file name when files are named by
                // code.
                string firstBarcode = barcodes[0];
                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                {
                    // A non-empty first code means recognition ran and found a value, so the PDF
                    // is built and named by the current rule.
                    if (!string.IsNullOrEmpty(firstBarcode))
                    {
                        CreatePDFPreview(barcodeVm, serviceModel, firstBarcode);
                    }
                    else
                    {
                        // An empty first code is the placeholder, which appears when recognition
                        // was skipped because files are not named by code. In that case the PDF is
                        // still built with the prefix or number naming.
                        if (serviceModel.OutputInfo.NameFormat != NameFormatEnum.BarCode)
                        {
                            CreatePDFPreview(barcodeVm, serviceModel, firstBarcode);
                        }
                        else
                        {
                            // If files are named by code but the first code is empty, no PDF is
                            // built and the temporary preview item for the GUID-named PDF is
                            // removed.
                            ApplicationHelper.Invoke(() => EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath }));
                        }
                    }
                }
            }
        }

        private static List<string> GetExcelTitleList()
        {
            List<string> titleList = new List<string>();
            // A value of 1 takes the five column titles from the current language package. Any
            // other value gives fixed English titles in the same column order.
            if (App.SoftwareModel.IsExcelTitleLanguage == 1)
            {
                titleList.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Barcode"]);
                titleList.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_ImageFile"]);
                titleList.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Hyperlink"]);
                titleList.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Date"]);
                titleList.Add(LanguageHelper.CurrentPackage["Key_Excel_Title_Time"]);
            }
            else
            {
                titleList = new List<string>() { "Barcode Value", "Image File", "Hyperlink", "Date", "Time" };
            }
            return titleList;
        }

        /// <summary>
        /// The image file name uses only the first code, while the text and Excel lists get a line
        /// or row for every code. Formats not listed in the switch, such as PDF, do nothing here
        /// because the caller routes PDF elsewhere.
        /// </summary>
        private static void BarcodeExcute(List<string> barcodes, ServiceModel serviceModel, int processIndex, string itemKey)
        {
            string barcode = barcodes[0];
            string desPath;
            switch (serviceModel.OutputInfo.OutputFormat)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                    {
                        CreateJpgFolderPreview(serviceModel, barcode, processIndex, itemKey);
                        break;
                    }
                case OutputFormatEnum.Text:
                    {
                        foreach (var item in barcodes)
                        {
                            AppentText(serviceModel.CurrentNavigationFolderPath, item);
                        }
                        break;
                    }
                case OutputFormatEnum.Excel:
                    {
                        foreach (var item in barcodes)
                        {
                            // The list file "Barcode_List.xls" and its sheet "BarcodeSheet" are
                            // the same names that BeforeCapture checks for being open and that
                            // NoBarcodeExcute creates.
                            FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, item, string.Empty, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
                        }
                        break;
                    }
                case OutputFormatEnum.Excel_JPG:
                    {
                        // The saved image path is kept so that each Excel row in the combined
                        // format refers to the image. Plain Excel output passes string.Empty
                        // instead.
                        desPath = CreateJpgFolderPreview(serviceModel, barcode, processIndex, itemKey);
                        foreach (var item in barcodes)
                        {
                            FileHelper.AppentExcel(serviceModel.CurrentNavigationFolderPath, item, desPath, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
                        }
                        break;
                    }
                case OutputFormatEnum.Text_JPG:
                    {
                        CreateJpgFolderPreview(serviceModel, barcode, processIndex, itemKey);
                        foreach (var item in barcodes)
                        {
                            AppentText(serviceModel.CurrentNavigationFolderPath, item);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 扫描结果为没有数据
        /// </summary>
        private static void NoBarcodeExcute(ServiceModel serviceModel, string itemKey)
        {
            // No image is written for a page without a code, so for JPG, Excel_JPG and Text_JPG
            // the preview placeholder reserved for that page is removed.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.JPG
                || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG
                || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
            {
                ApplicationHelper.Invoke(() => DeleteTempFolder(itemKey));
            }
            // The list file is still created when no code was found, so the file that
            // BeforeCapture announced in the preview exists afterwards.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel)
            {
                IExcelService excelService = ViewModelLocator.GetInstance().IExcelService;
                FileHelper.CreateExcelFolderWhenNotExist(serviceModel.CurrentNavigationFolderPath, excelService, "Barcode_List.xls", "BarcodeSheet", GetExcelTitleList());
            }
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text)
            {
                ITextService textService = ViewModelLocator.GetInstance().ITextService;
                CreateTxtFolderWhenNotExist(serviceModel.CurrentNavigationFolderPath, textService);
            }
            // The warning is shown once for each page that has no code.
            ShowDialogHelper.ShowWarnMessage();
        }

        /// <summary>
        /// 条码识别
        /// </summary>
        /// <returns></returns>
        internal static List<string> BarcodeRecognize(ServiceModel serviceModel, BarcodeScanEnum barScan, IntPtr pathPtr)
        {
            List<string> barcodeHeads = new List<string>();
            List<string> urlHeads = null;
            // The recognizer takes integer flags: the dimension flag is 1 for two-dimensional
            // codes and 0 otherwise, and the single flag is 1 only in single-barcode mode.
            int dimensionLine = 0;
            if (serviceModel.BarcodeType == BarCodeFormatEnum.D2Barcode)
            {
                dimensionLine = 1;
            }
            int isSingleBarcode = 0;
            if (serviceModel.BarcodeScanModel == BarcodeScanEnum.SingleBarcode)
            {
                isSingleBarcode = 1;
            }
            // The returned codes are needed only when they are written to a list or used for the file
            // name. Otherwise one empty placeholder is returned, so the count is 1 and the page is
            // saved rather than treated as having no code.
            if (!(serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.JPG
                || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF
                || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PNG
                || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.BMP)
                || serviceModel.OutputInfo.NameFormat
                == NameFormatEnum.BarCode)
            {
                // This branch also covers image and PDF outputs when files are named by code,
                // because the first code is then needed for the file name.
                barcodeHeads = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(pathPtr, dimensionLine, isSingleBarcode);
            }
            else
            {
                barcodeHeads.Add(string.Empty);
                if (barScan == BarcodeScanEnum.URLAccess)
                    urlHeads = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(pathPtr, dimensionLine, isSingleBarcode);
            }
            // Duplicate reads are removed. For example, reads of A, B and A give two entries.
            barcodeHeads = barcodeHeads.Distinct().ToList();
            if (barScan == BarcodeScanEnum.URLAccess)
            {
                // The separately read codes are used when they exist, so the empty placeholder is
                // never checked as a URL. Each distinct code that passes CheckURL is started as a
                // process.
                foreach (string url in (urlHeads ?? barcodeHeads).Distinct())
                {
                    if (ApplicationHelper.CheckURL(url))
                    {
                        ShellHelpers.StartProcess(url);
                    }
                }
            }
            return barcodeHeads;
        }

        /// <summary>
        /// 创建txt文件
        /// </summary>
        /// <param name="currentFolderPath"></param>
        /// <param name="textService"></param>
        /// <returns></returns>
        private static bool CreateTxtFolderWhenNotExist(string currentFolderPath, ITextService textService)
        {
            // The result is true when the text file already exists or was just created. It is
            // false only when CreateText reports failure, and then AppentText writes nothing.
            bool isExcelCreated = true;
            string textPath = Path.Combine(currentFolderPath, "Barcode_List.txt");
            bool isFolderExist = textService.TextIsExist(textPath);
            if (!isFolderExist)
                isExcelCreated = textService.CreateText(textPath);
            return isExcelCreated;
        }

        private static void CreatePDFPreview(BarcodeNavigationViewModel barcodeVm, ServiceModel serviceModel, string firstBarcode)
        {
            // All temporary page images are combined into the GUID-named PDF that BeforeCapture
            // set as DstPath, using the quality that matches the model's compression type.
            bool isCreatePDF = PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList,
                                                            serviceModel.DstPath,
                                                            ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));
            // When the PDF cannot be created, nothing is moved or renamed.
            if (isCreatePDF)
            {
                string destPath = string.Empty;
                IFileExtension fileExtension = IocContainer.Resolve<IFileExtension>();
                string format = fileExtension.GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                // With naming by code, invalid file name characters are replaced and a free name
                // is chosen when the file already exists. For example, code "A/1" becomes "A_1"
                // with the output extension.
                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.BarCode)
                {
                    // The folder here comes from the view model's FolderParameter, whereas image
                    // outputs use the model's CurrentNavigationFolderPath.
                    string initDestPath = Path.Combine(barcodeVm.FolderParameter.CurrentFolderPath, ToFileName(firstBarcode) + "." + format);
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(initDestPath);
                }
                else
                {
                    destPath = PathHelper.CreateFileFullPath(barcodeVm.FolderParameter.CurrentFolderPath,
                                                            barcodeVm.BarcodeParameter.Prefix,
                                                            barcodeVm.BarcodeParameter.NameFormat.NameFormatMode,
                                                            barcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode,
                                                            format,
                                                            false);
                }
                // Any preview entry already showing the final path is removed before the move, so
                // the list does not show that file twice.
                ApplicationHelper.Invoke(() => EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = destPath }));
                FileHelper.Move(serviceModel.DstPath, destPath);
                ApplicationHelper.Invoke(() =>
                {
                    // After the move, the temporary PDF's entry is replaced by an entry built from
                    // the real file at its final path.
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });
                    FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                    arg.InitalizationWhenExistFile(destPath);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                });
            }
        }

        private static string ToFileName(string barcode)
        {
            // Null and empty values are returned unchanged. Callers add the extension afterwards.
            if (string.IsNullOrEmpty(barcode))
                return barcode;
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Each character from Path.GetInvalidFileNameChars is replaced by '_', one for one, so
            // the length stays the same.
            return new string(barcode.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        private static void DeleteTempFolder(string itemKey)
        {
            // Removes a preview item by its item key, not by a file path.
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }

        public static void InitializedTiming(BarcodeNavigationViewModel barcodeVm)
        {
            barcodeVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForBarcode);
            // The saved timing mode is used only if the configured option list contains it.
            // Otherwise the first option is used.
            TimingOptionModel timingOptionModel = barcodeVm.TimingOptionModels.FirstOrDefault(x => x.TimingMode == LastSettingHelper.ReadValue<TimingEnum>("Barcode_Timing"));
            if (timingOptionModel != null)
            {
                barcodeVm.NavigationParameter.Timing = timingOptionModel;
            }
            else
            {
                barcodeVm.NavigationParameter.Timing = barcodeVm.TimingOptionModels.FirstOrDefault();
            }
            SetCaptureButtonStatus(barcodeVm);
        }

        public static void SelectedTimingChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            SetCaptureButtonStatus(barcodeVm);
        }
        private static void SetCaptureButtonStatus(BarcodeNavigationViewModel barcodeVm)
        {
            // Auto timing shows the timing area and the start button and hides the manual capture
            // button. Every other mode shows only the capture button. The start and stop buttons
            // are then swapped by the timing commands.
            if (barcodeVm.NavigationParameter.Timing.TimingMode == TimingEnum.Auto)
            {
                barcodeVm.BarcodeTimingVisibility = Visibility.Visible;
                barcodeVm.BarcodeStartTimingVisibility = Visibility.Visible;
                barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeCaptureVisibility = Visibility.Collapsed;
            }
            else
            {
                barcodeVm.BarcodeTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeStartTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
                barcodeVm.BarcodeCaptureVisibility = Visibility.Visible;
            }
        }
        public static void BarcodeStartTimingCommand(object obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj as BarcodeNavigationViewModel;
            // The flag is set before the status event is published, so subscribers receive IsBegin
            // as true.
            barcodeVm.IsTiming = true;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = barcodeVm.IsTiming });
            barcodeVm.BarcodeStartTimingVisibility = Visibility.Collapsed;
            barcodeVm.BarcodeStopTimingVisibility = Visibility.Visible;
            // tmpVm is stored before timing starts, because AutoCaptureCallBack has no view model
            // parameter and reads it from here.
            tmpVm = barcodeVm;
            barcodeVm.VideoManager.StartAutoCaptureTiming(0, 3, AutoCaptureCallBack);
        }

        /// <summary>
        /// Holds the view model that last started timing. It is shared by all instances and is read
        /// only by AutoCaptureCallBack.
        /// </summary>
        private static BarcodeNavigationViewModel tmpVm = null;

        public static void BarcodeStopTimingCommand(object obj)
        {
            StopTiming(obj as BarcodeNavigationViewModel);
        }

        public static void StopTiming(BarcodeNavigationViewModel barcodeVm)
        {
            // The guard turns repeated stop requests into no-ops, so the events and the device
            // call happen only once for each start.
            if (!barcodeVm.IsTiming) return;
            barcodeVm.IsTiming = false;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = barcodeVm.IsTiming });
            // The progress value is reset to 0 so that no partial timing progress stays on screen.
            EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg() { ProcessValue = 0 });
            barcodeVm.BarcodeStartTimingVisibility = Visibility.Visible;
            barcodeVm.BarcodeStopTimingVisibility = Visibility.Collapsed;
            DeviceOpManager.StopAutoCaptureTiming(barcodeVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        private static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            // Forwards each progress tick, as current and total counts, to the timing capture
            // service together with the view model stored when timing started.
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue,totalValue, tmpVm);
        }

        private static void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            // Locks on the path list, the same object every other access to either collection
            // locks on, even though only the dictionary is changed here.
            lock (folderWaitProcessPath)
            {
                folderWaitProcessImage.Remove(serviceModel);
            }
        }
        /// <summary>
        /// Chooses the final path for one page image, writes it, and turns the page's preview
        /// placeholder into the finished file. It returns the path so the combined Excel format can
        /// record it.
        /// </summary>
        private static string CreateJpgFolderPreview(ServiceModel serviceModel, string barcode, int index, string folderPreviewKey)
        {
            string desPath = string.Empty;
            if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.BarCode)
            {
                if (serviceModel.BarcodeType == BarCodeFormatEnum.D2Barcode)
                {
                    // Two-dimensional codes are never used as file names here. The model's naming
                    // is switched to date and time, so later pages of the same model take the else
                    // branch, and BarcodeRecognize no longer sees naming by code for them.
                    serviceModel.OutputInfo.NameFormat = NameFormatEnum.DateTime;
                    desPath = PathHelper.GetFinalFilePath(serviceModel, false);
                }
                else
                {
                    IFileExtension fileExtension = IocContainer.Resolve<IFileExtension>();
                    string format = fileExtension.GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                    string initDestPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, ToFileName(barcode) + "." + format);
                    desPath = PathHelper.CreateNewNameIsExistSameFileName(initDestPath);
                }
            }
            else
            {
                desPath = PathHelper.GetFinalFilePath(serviceModel, false);
            }
            // An existing file at the target path is deleted, and its preview entry and cached
            // icon are removed, before the new image is written.
            if (File.Exists(desPath))
            {
                File.Delete(desPath);
                Application.Current.Dispatcher.Invoke(() => EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = desPath }));
                FileToIconConverter.GetInstance().DeleteValue(desPath);
            }
            // The page at the given index is converted to the chosen image format and written with
            // the model's DPI.
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], desPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
            // This is sent with BeforeInvoke, which does not wait. The placeholder is pointed at
            // the final path and its processing is ended with the flag set to true.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderPreviewKey) { ItemPath = desPath });
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderPreviewKey, true));
            }));
            return desPath;
        }

        public static void InitializedCropping(BarcodeNavigationViewModel barcodeVm)
        {
            barcodeVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForBarcode);
            // The configured cropping options are passed to the option service before the saved
            // selection is looked up by the "Barcode_Crop" key.
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(barcodeVm.CroppingOptionModels);
            barcodeVm.BarcodeParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(barcodeVm.CroppingOptionModels, "Barcode_Crop");
        }

        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            CroppingEnum cropping = barcodeVm.NavigationParameter.Cropping.CroppingMode;
            // A change made by a hot key does not publish the cropping event.
            if (!barcodeVm.IsHotKey)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = cropping });
            }
        }

        public static void InitializedScan(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            barcodeNavigationViewModel.ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<BarcodeScanOptionModel, BarcodeScanEnum>(App.SoftwareModel.ScanOptionForBarcode);
            // The saved scan mode is used only if it is among the configured options. Otherwise
            // the first option is used.
            BarcodeScanOptionModel scanOption = barcodeNavigationViewModel.ScanOptionModels.FirstOrDefault(x => x.ScanMode == LastSettingHelper.ReadValue<BarcodeScanEnum>("Barcode_Scan"));
            if (scanOption != null)
            {
                barcodeNavigationViewModel.NavigationParameter.BarcodeScan = scanOption;
            }
            else
            {
                barcodeNavigationViewModel.NavigationParameter.BarcodeScan = barcodeNavigationViewModel.ScanOptionModels.FirstOrDefault();
            }
        }
        public static void SelectedScanChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeNavigationViewModel = obj.Parameter as BarcodeNavigationViewModel;
            // Changes made by a hot key skip the logo update and the event. Otherwise the new mode
            // is published with this view model as the sender.
            if (!barcodeNavigationViewModel.IsHotKey)
            {
                SetLogo(barcodeNavigationViewModel);
                if (barcodeNavigationViewModel.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                {
                    barcodeNavigationViewModel.CroppingIsEnabled = false;
                }
                else
                {
                    barcodeNavigationViewModel.CroppingIsEnabled = false;
                }
                EventAggregator<BarcodeScanChangedEventArg>.Instance.Publish(barcodeNavigationViewModel, new BarcodeScanChangedEventArg() { Scan = barcodeNavigationViewModel.BarcodeParameter.BarcodeScan.ScanMode });
            }
        }

        public static void BarcodeScanChanged(BarcodeScanEnum scan, BarcodeNavigationViewModel barcodeVm)
        {
            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            VideoParameterModel videoModel = videoVm.VideoParameter;
            // Single mode hides all overlays but the barcode rectangle and turns off cropping.
            // Multi mode turns cropping on again, reapplies the selected cropping and hides the
            // barcode rectangle. URL mode hides every overlay and turns off cropping.
            switch (scan)
            {
                case BarcodeScanEnum.SingleBarcode:
                    barcodeVm.CroppingIsEnabled = false;
                    videoModel.HiddenAll();
                    videoModel.BarcodeCroppingVisibility = Visibility.Visible;
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                case BarcodeScanEnum.MultiBarcode:
                    barcodeVm.CroppingIsEnabled = true;
                    VideoViewModelService.CroppingChanged(barcodeVm.BarcodeParameter.Cropping.CroppingMode, videoVm);
                    videoModel.BarcodeCroppingVisibility = Visibility.Hidden;
                    break;
                case BarcodeScanEnum.URLAccess:
                    barcodeVm.CroppingIsEnabled = false;
                    videoModel.HiddenAll();
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                default:
                    break;
            }
            // The URL rectangle is shown only when the video's navigation parameter is a barcode
            // parameter set to two-dimensional codes and URL mode. When the parameter is of
            // another type, the visibility is left as it is.
            if ((videoVm.NavigationParameter as BarcodeParameterModel) != null)
            {
                BarcodeParameterModel barcodeParameter = (videoVm.NavigationParameter as BarcodeParameterModel);
                if (barcodeParameter.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D2Barcode
                    && barcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                {
                    videoVm.VideoParameter.URLRectVisibility = Visibility.Visible;
                }
                else
                {
                    videoVm.VideoParameter.URLRectVisibility = Visibility.Collapsed;
                }
            }
        }

        public static void InitailizedImageSetting(BarcodeNavigationViewModel barcodeVm)
        {
            barcodeVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForBarcode);
            // A missing or empty saved effect selects the first option. Otherwise the option is
            // looked up by the saved string.
            if (string.IsNullOrEmpty(LastSettingHelper.ReadValue<string>("Barcode_Effect")))
            {
                barcodeVm.BarcodeParameter.ImageSetting = barcodeVm.ImageSettingOptionModels.FirstOrDefault();
            }
            else
            {
                barcodeVm.BarcodeParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(barcodeVm.ImageSettingOptionModels, LastSettingHelper.ReadValue<string>("Barcode_Effect"));
            }
        }

        public static void OutputFormatChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            SetOutputInfoIsEnable(barcodeVm, barcodeVm.NavigationParameter.OutputFormat.OutputFormatMode);
        }

        private static void SetOutputInfoIsEnable(BarcodeNavigationViewModel barcodeVm, OutputFormatEnum outputFormatMode)
        {
            // Formats that write a file per capture enable the prefix and naming choices. Text and
            // Excel only append to a fixed list file, so both are disabled. Other formats leave
            // the current state unchanged.
            switch (outputFormatMode)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.Excel_JPG:
                case OutputFormatEnum.Text_JPG:
                    barcodeVm.PrefixNameIsEnabled = true;
                    barcodeVm.NameFormatIsEnabled = true;
                    break;
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Excel:
                    barcodeVm.PrefixNameIsEnabled = false;
                    barcodeVm.NameFormatIsEnabled = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// InitializedScan and InitailizedNameFormat must run before this method, because SetUrl
        /// reads ScanOptionModels and SetNameFormatItemIsEnable reads NameFormatOptionModels.
        /// </summary>
        public static void InitializedBarCodeFormat(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            barcodeNavigationViewModel.BarCodeFormatOptionModels = new ObservableCollection<BarcodeFormatOptionModel>();
            barcodeNavigationViewModel.BarCodeFormatOptionModels.Add(new BarcodeFormatOptionModel() { BarCodeFormat = BarCodeFormatEnum.D1Barcode, DisplayKey = "BARCODE1DKEY" });
            barcodeNavigationViewModel.BarCodeFormatOptionModels.Add(new BarcodeFormatOptionModel() { BarCodeFormat = BarCodeFormatEnum.D2Barcode, DisplayKey = "BARCODE2DKEY" });
            // Only the two fixed formats exist. An unknown saved value falls back to the first
            // option, which is one-dimensional codes.
            BarcodeFormatOptionModel barcodeFormat = barcodeNavigationViewModel.BarCodeFormatOptionModels.FirstOrDefault(x => x.BarCodeFormat == LastSettingHelper.ReadValue<BarCodeFormatEnum>("Barcode_BarcodeFormat"));
            if (barcodeFormat != null)
            {
                barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat = barcodeFormat;
            }
            else
                barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat = barcodeNavigationViewModel.BarCodeFormatOptionModels.FirstOrDefault();
            if (barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D2Barcode)
                SetNameFormatItemIsEnable(barcodeNavigationViewModel);
            SetUrl(barcodeNavigationViewModel);
        }

        public static void BarCodeFormatChanged(EventCommandParameter obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj.Parameter as BarcodeNavigationViewModel;
            SetLogo(barcodeVm);
            switch (barcodeVm.BarcodeParameter.BarcodeFormat.BarCodeFormat)
            {
                case BarCodeFormatEnum.D1Barcode:
                    
                    // One-dimensional codes cannot use URL mode, so the scan mode moves to the
                    // first option, and every naming option is enabled again.
                    if (barcodeVm.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                    {
                        barcodeVm.BarcodeParameter.BarcodeScan = barcodeVm.ScanOptionModels.First();
                    }
                    foreach (var item in barcodeVm.NameFormatOptionModels)
                    {
                        item.ItemIsEnable = true;
                    }
                    break;
                case BarCodeFormatEnum.D2Barcode:
                    if (barcodeVm.NavigationParameter.NameFormat.NameFormatMode == NameFormatEnum.BarCode)
                    {
                        // Index 1 is the serial number entry, given the order in which
                        // InitailizedNameFormat builds the list. Reordering that list changes this
                        // fallback.
                        barcodeVm.NavigationParameter.NameFormat = barcodeVm.NameFormatOptionModels[1];
                    }
                    SetNameFormatItemIsEnable(barcodeVm);
                    break;
            }
            // Runs for both formats, so the URL option is disabled for one-dimensional codes and
            // enabled again for two-dimensional codes.
            SetUrl(barcodeVm);
        }

        /// <summary>
        /// 刷新条码命名规则的状态
        /// </summary>
        /// <param name="barcodeVm"></param>
        public static void SetNameFormatItemIsEnable(BarcodeNavigationViewModel barcodeVm)
        {
            // Only the naming-by-code entry is disabled. The other entries keep their current
            // state.
            foreach (var item in barcodeVm.NameFormatOptionModels)
            {
                if (item.NameFormatMode == NameFormatEnum.BarCode)
                    item.ItemIsEnable = false;
            }
        }

        public static void InitailizedOutputFormat(BarcodeNavigationViewModel barcodeVm)
        {
            barcodeVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForBarcode);
            barcodeVm.BarcodeParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(barcodeVm.OutputFormatOptionModels, "Barcode_Output");
            // Called right after the restore, so the prefix and naming controls match the restored
            // output format.
            SetOutputInfoIsEnable(barcodeVm, barcodeVm.BarcodeParameter.OutputFormat.OutputFormatMode);
        }

        public static void InitailizedNameFormat(BarcodeNavigationViewModel barcodeVm)
        {
            // The list order matters: BarCodeFormatChanged relies on index 1 being the serial
            // number entry.
            barcodeVm.NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>() { 
                new NameFormatOptionModel(){ NameFormatMode = NameFormatEnum.BarCode, DisplayKey = "Key_NamedBy_BarCode"},
                new NameFormatOptionModel(){ NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial"},
                new NameFormatOptionModel(){ NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime"}
            };
            barcodeVm.BarcodeParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(barcodeVm.NameFormatOptionModels, "Barcode_Names");
        }

        /// <summary>
        /// 条码是D1类型的不用存在URLACCESS
        /// </summary>
        /// <param name="barcodeNavigationViewModel"></param>
        private static void SetUrl(BarcodeNavigationViewModel barcodeNavigationViewModel)
        {
            // Does nothing when the configuration does not offer URL mode. Otherwise the option is
            // disabled for one-dimensional codes, and a current URL selection is moved to the
            // first scan option.
            if (barcodeNavigationViewModel.ScanOptionModels.Any(s => s.ScanMode == BarcodeScanEnum.URLAccess))
            {
                if (barcodeNavigationViewModel.BarcodeParameter.BarcodeFormat.BarCodeFormat == BarCodeFormatEnum.D1Barcode)
                {
                    barcodeNavigationViewModel.ScanOptionModels.First(s => s.ScanMode == BarcodeScanEnum.URLAccess).ItemIsEnable = false;
                    if (barcodeNavigationViewModel.BarcodeParameter.BarcodeScan.ScanMode == BarcodeScanEnum.URLAccess)
                    {
                        barcodeNavigationViewModel.BarcodeParameter.BarcodeScan = barcodeNavigationViewModel.ScanOptionModels.First();
                    }
                }
                else
                {
                    barcodeNavigationViewModel.ScanOptionModels.First(s => s.ScanMode == BarcodeScanEnum.URLAccess).ItemIsEnable = true;
                }
            }
        }

        public static void CaptureCommand(object obj)
        {
            BarcodeNavigationViewModel barcodeVm = obj as BarcodeNavigationViewModel;
            // Passes the navigation kind and both parameter objects to the view model, which runs
            // the capture.
            barcodeVm.ExcuteAction(barcodeVm.Navigation, barcodeVm.NavigationParameter, barcodeVm.ToolBarParameter);
        }
        /// <summary>
        /// 捕图前的时准备工作
        /// </summary>
        /// <param name="service"></param>
        /// <returns></returns>
        public static bool BeforeCapture(ServiceModel service, BarcodeNavigationViewModel barcodeVm)
        {
            // UpdateServiceModel receives the model by reference and may replace it. A false
            // result cancels the capture before anything is reserved.
            if (!barcodeVm.UpdateServiceModel(ref service))
                return false;
            // The capture is cancelled when the Excel list is reported open, since appending to it
            // later would need the file.
            bool isOpen = barcodeVm.CheckedExcelIsOpen(barcodeVm, "Barcode_List.xls");
            if (isOpen)
            {
                ShowDialogHelper.ShowExcelOpenWarn("Barcode_List.xls");
                return false;
            }
            // A new list is created instead of clearing the old one, because an earlier queued
            // capture still holds the previous list in the wait dictionary.
            folderPreviews = new List<string>();
            OutputFormatEnum outputFormat = service.OutputInfo.OutputFormat;
            // The crop rectangles are set before ListRect is enumerated below, because the number
            // of rectangles decides how many pages and temporary paths there are.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
            switch (outputFormat)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.BMP:
                case OutputFormatEnum.PNG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    service.IsImage = true;
                    break;
                case OutputFormatEnum.PDF:
                    service.IsImage = false;
                    // PDF output gets one GUID-named PDF in the current folder, one temporary
                    // image per rectangle, and a single preview item marked as processing.
                    service.DstPath = Path.Combine(barcodeVm.FolderParameter.CurrentFolderPath, Guid.NewGuid().ToString() + ".pdf");
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        string dstTempleTif = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                        service.DstPathList.Add(dstTempleTif);
                    }
                    string tempKey = PathHelper.GetItemKey();
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(tempKey) { ItemPath = service.DstPath, IsImage = false, IsProcess = true });
                    folderPreviews.Add(tempKey);
                    break;
                case OutputFormatEnum.Text:
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        // Text and Excel outputs get temporary page paths without per-page
                        // previews, plus a preview for the list file from CreateFolderPreview.
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.txt");
                    break;
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.txt");
                    service.IsImage = true;
                    break;
                case OutputFormatEnum.Excel:
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.xls");
                    break;
                case OutputFormatEnum.Excel_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    barcodeVm.CreateFolderPreview(folderPreviews, service, "Barcode_List.xls");
                    service.IsImage = true;
                    break;
                // The remaining formats prepare nothing, yet the method still returns true.
                case OutputFormatEnum.TIF:
                    break;
                case OutputFormatEnum.PDF_Searchable:
                    break;
                case OutputFormatEnum.PDF_Text:
                    break;
                case OutputFormatEnum.Word:
                    break;
            }
            return true;
        }

        /// <summary>
        /// 捕获一张图片
        /// </summary>
        /// <param name="srcPath"></param>
        /// <returns></returns>
        public static bool Capture(string srcPath, BarcodeNavigationViewModel barcodeVm)
        {
            bool bResult = barcodeVm.VideoManager.Capture(srcPath);
            return bResult;
        }

        public static bool CaptureM(ServiceModel serviceModel, BarcodeNavigationViewModel barcodeVm)
        {
            // Captures from the current device of the main scene into the model's source path.
            return barcodeVm.VideoManager.CaptureM(serviceModel.SrcPath, barcodeVm.VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// 采集完成后
        /// </summary>
        /// <param name="service"></param>
        public static void AfterCapture(ServiceModel service, BarcodeNavigationViewModel barcodeVm)
        {
            // A non-null model is queued with the preview keys made by BeforeCapture. A null model
            // means the capture did not produce an image, so every reserved preview item is
            // removed on the UI thread.
            if (service != null)
            {
                barcodeVm.IsImageProcess = true;
                AddToWaitProcess(barcodeVm, folderPreviews, service);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    for (int j = 0; j < folderPreviews.Count; j++)
                    {
                        DeleteTempFolder(folderPreviews[j]);
                    }
                });
            }
        }

        private static void AppentText(string currentFolderPath, string barcode)
        {
            string textPath = Path.Combine(currentFolderPath, "Barcode_List.txt");
            ITextService textService = ViewModelLocator.GetInstance().ITextService;
            // Writes only when the list file exists or was just created. Each code becomes one
            // append call.
            bool isFolderExist = CreateTxtFolderWhenNotExist(currentFolderPath, textService);
            if (isFolderExist)
                textService.AppendText(textPath, barcode);
        }

        /// <summary>
        /// The path list keeps the queue order. The dictionary maps each queued model to its
        /// preview keys. Both are changed only under a lock on the path list. Dictionary.Add throws
        /// if the same model is queued twice.
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();
        private static void AddToWaitProcess(BarcodeNavigationViewModel barcodeVm, List<string> folders, ServiceModel service)
        {
            // The crop corners are rewritten from the scan mode before the model is queued, so the
            // worker sees the final rectangle.
            SetCroppingRect(service);
            // Queuing and starting happen on the UI thread. A BackgroundWorker started there also
            // raises RunWorkerCompleted on that thread, which keeps the IsBusy check and the
            // restart handler on one thread.
            ApplicationHelper.Invoke(() =>
            {
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }
                // If the worker is busy, its loop or the completed handler picks up the new item.
                if (!barcodeVm.FolderImageProcessThread.IsBusy)
                {
                    barcodeVm.FolderImageProcessThread.RunWorkerAsync(barcodeVm);
                }
            });
        }

        private static void SetCroppingRect(ServiceModel service)
        {
            // Single mode crops to the four barcode frame corners as they are. Other scan modes
            // keep the crop already set.
            if (service.BarcodeScanModel == BarcodeScanEnum.SingleBarcode)
            {
                service.CroppingModel.Cropping = CroppingEnum.SelfDefined;
                service.CroppingModel.CroppingLeftTopPointX = service.CroppingModel.BarcodeLeftTopPointX;
                service.CroppingModel.CroppingLeftTopPointY = service.CroppingModel.BarcodeLeftTopPointY;
                service.CroppingModel.CroppingRightTopPointX = service.CroppingModel.BarcodeRightTopPointX;
                service.CroppingModel.CroppingRightTopPointY = service.CroppingModel.BarcodeRightTopPointY;
                service.CroppingModel.CroppingRightBottomPointX = service.CroppingModel.BarcodeRightBottomPointX;
                service.CroppingModel.CroppingRightBottomPointY = service.CroppingModel.BarcodeRightBottomPointY;
                service.CroppingModel.CroppingLeftBottomPointX = service.CroppingModel.BarcodeLeftBottomPointX;
                service.CroppingModel.CroppingLeftBottomPointY = service.CroppingModel.BarcodeLeftBottomPointY;
            }
            else if (service.BarcodeScanModel == BarcodeScanEnum.URLAccess)
            {
                service.CroppingModel.Cropping = CroppingEnum.SelfDefined;
                service.CroppingModel.CroppingLeftTopPointX = service.CroppingModel.CroppingUrlAccessLeftTopPointX;
                service.CroppingModel.CroppingLeftTopPointY = service.CroppingModel.CroppingUrlAccessLeftTopPointY;
                service.CroppingModel.CroppingRightTopPointX = service.CroppingModel.CroppingUrlAccessRightBottomPointX;
                service.CroppingModel.CroppingRightTopPointY = service.CroppingModel.CroppingUrlAccessLeftTopPointY;
                service.CroppingModel.CroppingRightBottomPointX = service.CroppingModel.CroppingUrlAccessRightBottomPointX;
                service.CroppingModel.CroppingRightBottomPointY = service.CroppingModel.CroppingUrlAccessRightBottomPointY;
                service.CroppingModel.CroppingLeftBottomPointX = service.CroppingModel.CroppingUrlAccessLeftTopPointX;
                service.CroppingModel.CroppingLeftBottomPointY = service.CroppingModel.CroppingUrlAccessRightBottomPointY;
            }
        }
        
        private static void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            // For each rectangle, one temporary path and one placeholder key are added in the same
            // order, which is what lets DoWork match page i to key i.
            foreach (var item in service.CroppingModel.ListRect)
            {
                string dstTempleTif = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(dstTempleTif);
                string tempKey = PathHelper.GetItemKey();
                folders.Add(tempKey);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(tempKey) { IsImage = true, ModelType = 1 });
            }
        }

        public static bool CanCapture(object arg)
        {
            bool isEnable = false;
            // A null argument, an argument that is not this view model type, or a failure inside
            // the check all result in false. In the second case the failure is a caught
            // NullReferenceException.
            if (arg == null)
            {
                return false;
            }
            try
            {
                BarcodeNavigationViewModel barcodeVm = arg as BarcodeNavigationViewModel;
                isEnable = barcodeVm.CaptureButtonCanIsEnable();
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            return isEnable;
        }

        public static void WriteLastSetting()
        {
            BarcodeNavigationViewModel barcodeNavigationVm = ViewModelLocator.GetInstance().BarcodeNavigationViewModel;
            // Nothing is written when no barcode view model exists yet. These keys are the ones
            // the Initialize methods read back.
            if (barcodeNavigationVm == null) return;
            LastSettingHelper.WriteValue("Barcode_Crop", barcodeNavigationVm.BarcodeParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Barcode_Edgerestore", barcodeNavigationVm.BarcodeParameter.EdgeRestore);
            LastSettingHelper.WriteValue("Barcode_BarcodeFormat", barcodeNavigationVm.BarcodeParameter.BarcodeFormat.BarCodeFormat);
            LastSettingHelper.WriteValue("Barcode_Effect", barcodeNavigationVm.BarcodeParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Barcode_Output", barcodeNavigationVm.BarcodeParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Barcode_Prefix", barcodeNavigationVm.BarcodeParameter.Prefix);
            LastSettingHelper.WriteValue("Barcode_Names", barcodeNavigationVm.BarcodeParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Barcode_Path", barcodeNavigationVm.FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("Barcode_Timing", barcodeNavigationVm.BarcodeParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Barcode_Scan", barcodeNavigationVm.BarcodeParameter.BarcodeScan.ScanMode); 
            LastSettingHelper.WriteValue("Barcode_LeftTopX", barcodeNavigationVm.VideoParameter.BarcodeLeftTopPointX);
            LastSettingHelper.WriteValue("Barcode_LeftTopY", barcodeNavigationVm.VideoParameter.BarcodeLeftTopPointY);
            LastSettingHelper.WriteValue("Barcode_LeftBottomX", barcodeNavigationVm.VideoParameter.BarcodeLeftBottomPointX);
            LastSettingHelper.WriteValue("Barcode_LeftBottomY", barcodeNavigationVm.VideoParameter.BarcodeLeftBottomPointY);
            LastSettingHelper.WriteValue("Barcode_RightTopX", barcodeNavigationVm.VideoParameter.BarcodeRightTopPointX);
            LastSettingHelper.WriteValue("Barcode_RightTopY", barcodeNavigationVm.VideoParameter.BarcodeRightTopPointY);
            LastSettingHelper.WriteValue("Barcode_RightBottomX", barcodeNavigationVm.VideoParameter.BarcodeRightBottomPointX);
            LastSettingHelper.WriteValue("Barcode_RightBottomY", barcodeNavigationVm.VideoParameter.BarcodeRightBottomPointY);
            // Watermark and sub camera settings are stored under the same "Barcode_" key prefix.
            barcodeNavigationVm.WriteWatermarkAndSubCamera("Barcode_");
        }

        /// <summary>
        /// Filled once by InitFileTypeIconDictionary and read by SetLogo, keyed by enum names.
        /// </summary>
        public static Dictionary<string, BitmapImage> _dicFileTypeIcon = new Dictionary<string, BitmapImage>();
        /// <summary>
        /// Replaced by BeforeCapture for each capture and read by AfterCapture, so the two must be
        /// called in pairs.
        /// </summary>
        private static List<string> folderPreviews = new List<string>();
    }
}
