/*
 * Runs the ID-card capture mode. It restores and saves the mode's option choices, enables controls
 * by region and output format, and sends each capture through a queued background pipeline. A
 * capture runs BeforeCapture, which reserves temporary image paths and placeholder preview items,
 * then CaptureM, then AfterCapture, which queues the ServiceModel with its preview keys. The
 * BackgroundWorker created in InitializedModel takes that queue one capture at a time. It crops
 * and saves each region, can recognise card fields into a text file or workbook, can rename images
 * from recognised values, and combines PDF pages. Queue state lives in static fields shared by all
 * calls and guarded by one lock, and folder-view changes are published as events through
 * ApplicationHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System.Linq.Expressions;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.Enums;
using SoltaRix.Models.Services;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Services;
using System.Windows.Controls;
using System.ComponentModel.Design;
using Ionic.Zip;
using SoltaRix.Helpers.Export;
using SoltaRix.Services.Windows;
using SoltaRix.Services.Windows.Navigation;
using System.Drawing;
using PreViewControl;

namespace SoltaRix.ViewModels.Services.Navigation
{
    /// <summary>
    /// Holds no instance state. Every method receives or looks up the IdCardNavigationViewModel, so
    /// the view model keeps the option lists and flags, while this class keeps only the capture
    /// queue.
    /// </summary>
    public class IdCardNavigationViewModelService
    {
        /// <summary>
        /// First-in, first-out list of source image paths waiting to be processed; the worker
        /// always takes index 0. Locking this list also guards folderWaitProcessImage.
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Maps each queued ServiceModel to the preview item keys created for it in BeforeCapture.
        /// The worker finds an entry by matching SrcPath against the head of folderWaitProcessPath.
        /// The entry is removed only in the worker's finally block, after processing.
        /// </summary>
        private static Dictionary<ServiceModel, List<String>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// Preview keys created by the most recent BeforeCapture. BeforeCapture assigns a new list
        /// rather than clearing this one, so a list already queued by AfterCapture is not changed
        /// by the next capture. AfterCapture must therefore follow its own BeforeCapture before
        /// another capture begins.
        /// </summary>
        private static List<string> folderPreviews = new List<string>();

        #region  Button Events - Write When Program Closing
        /// <summary>
        /// Stores the mode's current choices under "IDCard_" keys. These are the same keys the
        /// Initialized/Initailized methods read back, so renaming a key on one side loses that
        /// setting at the next start.
        /// </summary>
        public static void WriteLastSetting()
        {
            IdCardNavigationViewModel idCardVm = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            // Nothing is written when the locator has no ID-card view model.
            if (idCardVm == null) return;
            LastSettingHelper.WriteValue("IDCard_Crop", idCardVm.IDCardParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("IDCard_Region", idCardVm.IDCardParameter.Region.RegionMode);
            LastSettingHelper.WriteValue("IDCard_Type", idCardVm.IDCardParameter.SelectedIDCardType.IDCardTypeMode);
            LastSettingHelper.WriteValue("IDCard_Effect", idCardVm.IDCardParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("IDCard_Output", idCardVm.IDCardParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("IDCard_Prefix", idCardVm.IDCardParameter.Prefix);
            LastSettingHelper.WriteValue("IDCard_Names", idCardVm.IDCardParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("IDCard_Path", idCardVm.FolderParameter.CurrentFolderPath);
            // The view model stores its watermark and sub-camera settings itself, using the same
            // "IDCard_" prefix.
            idCardVm.WriteWatermarkAndSubCamera("IDCard_");
        }
        #endregion

        #region Initailized methods

        /// <summary>
        /// Prepares the view model for ID-card mode. It must run before any capture, because it
        /// creates the worker that AddToWaitProcess starts.
        /// </summary>
        public static void InitializedModel(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.Navigation = NavigationEnum.IDCard;

            //init parameters
            idCardVm.InitModel();
            idCardVm.IsCanWriteLastSetting = false;
            // NavigationParameter and the toolbar's NavigationParameterModel refer to the same
            // IDCardParameter object, so an option changed through either one is seen by both.
            idCardVm.NavigationParameter = idCardVm.IDCardParameter;
            idCardVm.ToolBarParameter.NavigationParameterModel = idCardVm.IDCardParameter;
            idCardVm.ToolBarParameter.IsA3OrA4 = false;
            
            // Each view model gets one worker, but the queue it drains is static and shared.
            idCardVm.FolderImageProcessThread = new BackgroundWorker();
            idCardVm.FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            idCardVm.FolderImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a capture was queued while the worker was finishing.
            idCardVm.FolderImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                // There is no restart once SoftClosing is set. The IsBusy check matters because
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException on a worker
                // that is still running.
                if (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing && !idCardVm.FolderImageProcessThread.IsBusy)
                    idCardVm.FolderImageProcessThread.RunWorkerAsync(idCardVm);
            };
            // InitRecognise is called here, before any Recognise call the worker makes through the
            // same service.
            ViewModelLocator.GetInstance().IIDCardRecogniseService.InitRecognise();
        }

        public static void InitializedCropping(IdCardNavigationViewModel idCardVm)
        {
            // The ID-card cropping list from the software model is passed to
            // GetAutomaticDesktopCroppingByConfig before the saved "IDCard_Crop" entry is looked
            // up, so the lookup sees the list as it stands after that call.
            idCardVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForIdCard);
            IocContainer.Resolve<IOptionContent>().GetAutomaticDesktopCroppingByConfig(idCardVm.CroppingOptionModels);
            idCardVm.IDCardParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(idCardVm.CroppingOptionModels, "IDCard_Crop");
        }

        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            IdCardNavigationViewModel idCardVm = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            // The manual-cropping event is published only when IsHotKey is false.
            if (idCardVm.IsHotKey == false)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
                {
                    Cropping = idCardVm.IDCardParameter.Cropping.CroppingMode
                });
            }
        }

        public static void InitializedRegion(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.RegionOptionModels = ContextMenuHelper.GetContextMenuCollection<RegionOptionModel, RegionEnum>(App.SoftwareModel.RegionOptionCollectionForIdCard);
            // Only the saved "IDCard_Region" choice is selected here; enabling controls by region
            // happens later, in Loaded and SelectedRegionChanged.
            idCardVm.IDCardParameter.Region = NavigationHelper.GetRegionOptionByKey(idCardVm.RegionOptionModels, "IDCard_Region");
        }

        /// <summary>
        /// Rebuilds the card-type choice for the current region. China removes the None entry and
        /// enables both type selection and capture. Any other region appends a None entry if
        /// missing, selects the last entry and disables both, which makes CanPhoto return false.
        /// This relies on IDCardTypeOptionModels already being filled by InitializedIdentityFormat.
        /// </summary>
        private static void SetEnableByRegion(IdCardNavigationViewModel idCardVm)
        {
            if (idCardVm.IDCardParameter.Region.RegionMode == RegionEnum.China)
            {
                var noneModel = idCardVm.IDCardTypeOptionModels.Where(f => f.IDCardTypeMode == IDCardTypeEnum.None).FirstOrDefault();
                if (noneModel != null)
                {
                    idCardVm.IDCardTypeOptionModels.Remove(noneModel);
                }
                // An existing selection is kept unless it is null or has an empty IDCardName.
                // Otherwise the first remaining template is chosen, or null if the list is empty.
                if (idCardVm.IDCardParameter.SelectedIDCardType == null || idCardVm.IDCardParameter.SelectedIDCardType.IDCardName.Length < 1)
                {
                    idCardVm.IDCardParameter.SelectedIDCardType = idCardVm.IDCardTypeOptionModels.FirstOrDefault();
                }
                idCardVm.IDCardTypeIsEnabled = idCardVm.IsButtonEnabledByRegion = true;
            }
            else
            {
                var noneModel = idCardVm.IDCardTypeOptionModels.Where(f => f.IDCardTypeMode == IDCardTypeEnum.None).FirstOrDefault();
                // The None entry is added only once, so moving between two non-China regions does
                // not duplicate it.
                if (noneModel == null)
                {
                    // The display text for the None entry is read from the current language
                    // package when the entry is added.
                    string noneDis = LanguageHelper.languages[LanguageHelper.CurrentLanguage].Package["Key_Navigation_IDCardNone"];
                    idCardVm.IDCardTypeOptionModels.Add(new IDCardTypeOptionModel()
                    {
                        IDCardTypeMode = IDCardTypeEnum.None,
                        DisplayKey = "Key_Navigation_IDCardNone",
                        DisplayName = noneDis
                    });
                }
                // LastOrDefault returns the None entry when it has just been appended at the end
                // of the list.
                idCardVm.IDCardParameter.SelectedIDCardType = idCardVm.IDCardTypeOptionModels.LastOrDefault();
                idCardVm.IDCardTypeIsEnabled = idCardVm.IsButtonEnabledByRegion = false;
            }
            // Subscribers receive the region on every call, from both branches.
            EventAggregator<IDCardNonsupportChangedEventArgs>.Instance.Publish(null, new IDCardNonsupportChangedEventArgs()
            {
                RegionName = idCardVm.IDCardParameter.Region.RegionMode
            });
        }

        internal static void Loaded(EventCommandParameter obj)
        {
            // Expects the view model itself as the command parameter; the as cast gives null for
            // any other object.
            var idCardVm = (obj.Parameter) as IdCardNavigationViewModel;
            SetEnableByRegion(idCardVm);
        }

        public static void SelectedRegionChanged(EventCommandParameter obj)
        {
            var idCardVm = (obj.Parameter) as IdCardNavigationViewModel;
            SetEnableByRegion(idCardVm);
        }

        public static void InitializedIdentityFormat(IdCardNavigationViewModel idCardVm)
        {
            // Unlike the other options, the card-type list comes from the recognition service's
            // templates, not from App.SoftwareModel.
            idCardVm.IDCardTypeOptionModels = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();
            idCardVm.IDCardParameter.SelectedIDCardType = NavigationHelper.GetIDCardTypeOptionByKey(idCardVm.IDCardTypeOptionModels, "IDCard_Type");
        }

        public static void InitailizedOutputFormat(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForIdCard);
            idCardVm.IDCardParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(idCardVm.OutputFormatOptionModels, "IDCard_Output");
        }

        private static void SetEnabledByOutput(IdCardNavigationViewModel idCardVm)
        {
            // Text and Excel produce no image file, so name format, prefix and image settings are
            // disabled for them. Every other value, including unlisted ones through default,
            // enables all three.
            switch (idCardVm.IDCardParameter.OutputFormat.OutputFormatMode)
            {
                case OutputFormatEnum.JPG:
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.Excel_JPG:
                case OutputFormatEnum.Text_JPG:
                default:
                    idCardVm.IsNameFormatOptionEnabled = idCardVm.IsPrefixEnabled = idCardVm.IsImageSettingOptionEnabled = true;
                    break;
                case OutputFormatEnum.Text:
                case OutputFormatEnum.Excel:
                    idCardVm.IsNameFormatOptionEnabled = idCardVm.IsPrefixEnabled = idCardVm.IsImageSettingOptionEnabled = false;
                    break;
            }
        }

        public static void SelectedOutputFormatChanged(EventCommandParameter eventArg)
        {
            IdCardNavigationViewModel idCardVm = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            if (idCardVm != null)
            {
                // The format-changed event is published before the enable flags are updated.
                EventAggregator<OutputFormatChangedEventArg>.Instance.Publish(idCardVm, new OutputFormatChangedEventArg() { OutputFormat = idCardVm.IDCardParameter.OutputFormat.OutputFormatMode });
                SetEnabledByOutput(idCardVm);
            }
        }

        public static void InitailizedImageSetting(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForIdCard);
            idCardVm.IDCardParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(idCardVm.ImageSettingOptionModels, "IDCard_Effect");
        }

        public static void SelectedImageSettingChanged(EventCommandParameter eventArg)
        {
            IdCardNavigationViewModel idCardVm = ViewModelLocator.GetInstance().IdCardNavigationViewModel;
            if (idCardVm != null) EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(idCardVm, new ImageSettingChangedEventArg() { ImageSetting = idCardVm.IDCardParameter.ImageSetting.ImageSettingMode });
        }

        public static void InitailizedPrefix(IdCardNavigationViewModel idCardVm)
        {
            // Falls back to "IMG_" when no prefix was saved or the saved value is empty.
            idCardVm.IDCardParameter.Prefix = LastSettingHelper.ReadValue<string>("IDCard_Prefix");
            if (string.IsNullOrEmpty(idCardVm.IDCardParameter.Prefix)) idCardVm.IDCardParameter.Prefix = "IMG_";
        }

        public static void InitailizedNameFormat(IdCardNavigationViewModel idCardVm)
        {
            idCardVm.NameFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<NameFormatOptionModel, NameFormatEnum>(App.SoftwareModel.NameFormatCollectionForIdCard);
            idCardVm.IDCardParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(idCardVm.NameFormatOptionModels, "IDCard_Names");
        }


        #endregion
        #region  Take Phote Method
        /// <summary>
        /// Prepares one capture and returns false to cancel it. It updates and checks the
        /// ServiceModel, refuses while a matching workbook is open, and sets the crop rectangles.
        /// Then, per output format, it reserves temporary image paths in DstPathList and publishes
        /// placeholder preview items whose keys are collected in folderPreviews.
        /// </summary>
        public static bool BeforeCapture(ServiceModel service,IdCardNavigationViewModel idCardVm)
        {
            if (!idCardVm.UpdateServiceModel(ref service)) return false;
            // Without a field count this is the base name; for example, Excel with IDCARD gives
            // "IDCARD.xls". CheckedExcelIsOpen widens it to the counted variants.
            string fName = GetIdentifyName(service.OutputInfo.OutputFormat, service.IdentityFormat.IDCardTypeMode);
            bool isExcelOpen = CheckedExcelIsOpen(idCardVm, fName);
            if (isExcelOpen == true) { return false; }
            folderPreviews = new List<string>();

            OutputFormatEnum outputFormatEnum = service.OutputInfo.OutputFormat;
            // Must come before the switch, because every case iterates CroppingModel.ListRect.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
            switch (outputFormatEnum)
            {
                case OutputFormatEnum.JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    service.IsImage = true;
                    break;
                case OutputFormatEnum.PDF:
                    service.IsImage = false;
                    // The PDF is first written under a GUID name in the current folder.
                    // CreatePDFPreview later moves it to its final name.
                    service.DstPath = Path.Combine(idCardVm.FolderParameter.CurrentFolderPath, Guid.NewGuid().ToString() + ".pdf");
                    // Reserves one temporary image per crop rectangle; these images become the
                    // PDF's pages.
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        string dstTempleFullPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                        service.DstPathList.Add(dstTempleFullPath);//添加临时文件路径
                    }
                    // One in-process preview item stands for the whole PDF, however many
                    // rectangles there are, so the worker sees a single key for this capture.
                    string key = PathHelper.GetItemKey();
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
                    {
                        ItemPath = service.DstPath,
                        IsImage = false,
                        IsProcess = true
                    });
                    folderPreviews.Add(key);
                    break;
                case OutputFormatEnum.Text:
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        // Text and Excel use the path overload built from Navigation and
                        // ChildPath, not from SrcPath.
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));//添加临时文件路径
                    }
                    // Only the text-file preview is created; no image items are shown.
                    CreateFolderPreview(folderPreviews, service, fName);
                    break;
                // Creates one image key per rectangle followed by the file key, so the worker's
                // crop index lines up with the image keys. CreateFolderPreview sets IsImage to
                // false, so IsImage is set back to true after it.
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, fName);
                    service.IsImage = true;
                    break;
                case OutputFormatEnum.Excel:
                    foreach (MRectR item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));//添加临时文件路径
                    }
                    // One workbook preview item; the crops themselves get no preview.
                    CreateFolderPreview(folderPreviews, service, fName);
                    break;
                case OutputFormatEnum.Excel_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, fName);
                    service.IsImage = true;
                    break;
            }
            // A format without a case reaches this point with no paths reserved and still returns
            // true.
            return true;
        }

        //创建预览窗口中的内容项
        internal static void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            // For each crop rectangle, adds a temporary path built from SrcPath and publishes an
            // image preview item. Keys are appended in the same order as DstPathList, and the
            // worker relies on this when it indexes both with one index. For example, two
            // rectangles give two paths and keys [k0, k1].
            foreach (MRectR item in service.CroppingModel.ListRect)
            {
                string dstTempleFullPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(dstTempleFullPath);//添加临时文件路径
                string key = PathHelper.GetItemKey();
                folders.Add(key);
                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key) { IsImage=true ,  ModelType = 1});
            }
        }
        //创建预览窗口中的内容项
        internal static void CreateFolderPreview(List<string> folders, ServiceModel service,string desPath)
        {
            // Publishes one non-image preview item for the text file or workbook at
            // CurrentNavigationFolderPath/desPath and keeps that path in ExcelName. It leaves
            // IsImage false, so callers for the combined formats reset it afterwards.
            service.IsImage = false;
            string finalPath = Path.Combine(service.CurrentNavigationFolderPath, desPath);
            service.ExcelName = finalPath;
            string key = PathHelper.GetItemKey();
            folders.Add(key);
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key) { IsImage = service.IsImage, IsProcess = false, ItemPath = finalPath ,  ModelType = 1});
        }
        //检查excel文件是否正在打开
        private static bool CheckedExcelIsOpen(IdCardNavigationViewModel idCardVm,string fName)
        {
            // Returns true, after one warning, when any matching workbook in the current folder
            // cannot be opened for reading. Non-Excel formats always return false, and a missing
            // folder yields no workbooks to check.
            bool isOpen = false;
            if (idCardVm.IDCardParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel || idCardVm.IDCardParameter.OutputFormat.OutputFormatMode == OutputFormatEnum.Excel_JPG)
            {
                // The rows go to the workbook named with the field count ("IDCARD_6Model.xls"),
                // which is known only after recognition, so each existing workbook of the type is
                // probed until one is found open.
                string folder = idCardVm.FolderParameter.CurrentFolderPath;
                // With fName "IDCARD.xls" the search pattern is "IDCARD_*Model.xls", which matches
                // the counted workbooks but not the base "IDCARD.xls".
                string[] workbooks = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileNameWithoutExtension(fName) + "_*Model" + Path.GetExtension(fName)) : new string[0];
                foreach (string excelFindEntireLink in workbooks)
                {
                    // After the first failure the remaining files are skipped, so at most one
                    // warning is shown.
                    if (!isOpen)
                    {
                        try
                        {
                            // Any exception while opening counts as the workbook being open.
                            FileStream s = File.OpenRead(excelFindEntireLink);
                            s.Close();
                        }
                        catch
                        {
                            isOpen = true;
                            ShowDialogHelper.ShowExcelOpenWarn(Path.GetFileName(excelFindEntireLink));
                        }
                    }
                }
            }
            return isOpen;
        }
       
        /// <summary>
        /// Take Phote 
        /// </summary>
        /// <param name="obj"></param>
        public static void Photo(Object obj)
        {
            // Hands the mode, the ID-card parameters and the toolbar parameters to the view
            // model's ExcuteAction.
            IdCardNavigationViewModel idCardVm = obj as IdCardNavigationViewModel;
            idCardVm.ExcuteAction(idCardVm.Navigation, idCardVm.IDCardParameter, idCardVm.ToolBarParameter, null);
        }
        public static bool CanPhoto(Object arg)
        {
            // If any of the three conditions is false, the capture command is disabled.
            // IsButtonEnabledByRegion is cleared by SetEnableByRegion for regions other than
            // China. This method is queried again after AfterCapture calls
            // InvalidateRequerySuggested.
            if (arg == null) { return false; }
            IdCardNavigationViewModel idCardVm = arg as IdCardNavigationViewModel;
            return idCardVm.CaptureButtonIsEnable && idCardVm.CaptureButtonCanIsEnable()&& idCardVm.IsButtonEnabledByRegion;
        }

        public static bool CaptureM(ServiceModel serviceModel, IdCardNavigationViewModel idCardVm)
        {
            ApplicationHelper.Invoke(() =>
            {
                // The button is disabled on the UI thread before the device call. AfterCapture, or
                // the worker's finally block, turns it back on.
                idCardVm.CaptureButtonIsEnable = false;
            });
            // The device writes the still image to SrcPath, where the worker later loads it from;
            // the bool result is returned to the caller.
            return idCardVm.VideoManager.CaptureM(serviceModel.SrcPath, idCardVm.VideoManager.MainDeviceScene.CurrentDevice);

        }
        public static void AfterCapture(ServiceModel service, IdCardNavigationViewModel idCardVm)
        {
         
            try
            {
                // A non-null model is queued for the worker. With null, every placeholder that
                // BeforeCapture created is removed, so no empty preview items remain.
                if (service != null)
                {
                    AddToWaitProcess(idCardVm, folderPreviews, service);
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        for (int index = 0; index < folderPreviews.Count; index++)
                        {
                            DeleteTempFolder(folderPreviews[index]);
                        }
                    });

                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Posted from finally, so the button comes back even when queuing throws.
                // InvalidateRequerySuggested makes WPF re-evaluate CanPhoto. The worker disables
                // the button again while it is processing.
                ApplicationHelper.BeginInvoke(() =>
                {
                    idCardVm.CaptureButtonIsEnable= true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }
        private static void AddToWaitProcess(IdCardNavigationViewModel idCardVm, List<string> folders, ServiceModel service)
        {
            ApplicationHelper.Invoke(() =>
            {
                // The path and its dictionary entry are added under one lock, so the worker never
                // finds a queued path without its entry.
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    // Each ServiceModel can be queued only once at a time, because Dictionary.Add
                    // throws ArgumentException for a key that is already present.
                    folderWaitProcessImage.Add(service, folders);
                }
                // A worker that is already running picks up the new path in its while loop;
                // otherwise the worker is started with the view model as its argument.
                if (!idCardVm.FolderImageProcessThread.IsBusy)
                {
                    idCardVm.FolderImageProcessThread.RunWorkerAsync(idCardVm);
                }
            });
        }
        private static void SetCroppingRect(ServiceModel service)
        {

        }
        /// <summary>
        /// Processes queued captures one at a time until the queue is empty or the application
        /// starts closing. For each capture it loads the source image and runs the pre-process
        /// step. Then, for each crop index, it processes and saves the temporary image and either
        /// recognises it or moves it straight to its final name. PDF pages are combined only after
        /// all crops.
        /// </summary>
        private static void FolderImageProcessThread_DoWork(Object sender, DoWorkEventArgs e)
        {

            IdCardNavigationViewModel idCardVm = (Object)e.Argument as IdCardNavigationViewModel;


            // Checked on every pass, so a capture queued while the worker is running is handled in
            // the same run.
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                // SetCapture false
                ApplicationHelper.Invoke(() =>
                {
                    idCardVm.CaptureButtonIsEnable = false;
                });

                //相片开始处理
                idCardVm.IsImageProcess = true;

                KeyValuePair<ServiceModel, List<string>> imagePath;
                imagePath = new KeyValuePair<ServiceModel, List<string>>();
                // Reads the head path and its entry under the lock that AddToWaitProcess uses. The
                // path leaves the list here, but the entry stays in the dictionary until
                // RemoveWaitProcessList runs in finally.
                lock (folderWaitProcessPath)
                {
                    imagePath = folderWaitProcessImage.Where(x => x.Key.SrcPath == folderWaitProcessPath[0]).First();
                    if (folderWaitProcessPath.Count > 0) folderWaitProcessPath.RemoveAt(0);
                }
                ServiceModel serviceModel = imagePath.Key;
                List<string> folderModel = imagePath.Value;
                try
                {
                    // The source image is loaded only here, on the worker thread, not at capture
                    // time.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, idCardVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, idCardVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);
                    Dictionary<string, string> collection = new Dictionary<string, string>();
                    // idName is kept across crops. For PDF output, the value set by the last
                    // recognised crop is what names the file in ExcuteWhenPDFOutPut.
                    string idName = string.Empty;
                    for (int index = 0; index < serviceModel.DstPathList.Count; index++)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            // The guard is needed because PDF, Text and Excel captures have one
                            // preview key for several crops. For example, a PDF with three
                            // rectangles has keys [k0], so only index 0 gets a begin event.
                            if (index < folderModel.Count)
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[index]));

                        });

                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, index);
                        // The processed crop is written to its temporary path first. Recognition
                        // reads that file, while UpdateFolderView later writes the in-memory
                        // DstList entry to the final path.
                        Helpers.ImageManager.ImageProcessHelper.SaveImage(serviceModel.DstPathList[index], serviceModel.DstList[index], serviceModel.xDPI, serviceModel.yDPI, 100);

                        // Recognition runs when the output is a text or workbook format, or when
                        // the file name must come from the card.
                        if (CheckIdentify(serviceModel.OutputInfo))
                        { 
                            // tempFilePath is the uncounted name used by the placeholder item from
                            // BeforeCapture, for example "IDCARD.txt".
                            string tempFilePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(serviceModel.OutputInfo.OutputFormat, serviceModel.IdentityFormat.IDCardTypeMode));
                            collection = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, serviceModel.DstPathList[index]); //识别图片
                            // IsCollectionInvalid returns false for an empty result or for a
                            // checked field that is empty. In that case a warning is shown and
                            // nothing is written for this crop. For PDF output, a result
                            // containing the "签发机关" key is handled the same way.
                            if (!IsCollectionInvalid(collection)) { ShowDialogHelper.ShowWarnMessage(); }
                            else if (IsRepair(collection) && serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF) { ShowDialogHelper.ShowWarnMessage(); }
                            else
                            {
                                // filePath includes the field count; for example, six fields with
                                // IDCARD and Text give "IDCARD_6Model.txt". Results with different
                                // field counts therefore go to different files.
                                string filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, GetIdentifyName(serviceModel.OutputInfo.OutputFormat, serviceModel.IdentityFormat.IDCardTypeMode, collection.Count));
                                if (IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                                {
                                    ApplicationHelper.Invoke(() =>
                                    {
                                        // The placeholder item for the uncounted name is removed,
                                        // and an item for the real counted file is published in
                                        // its place.
                                        EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = tempFilePath });
                                        FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                                        arg.InitalizationWhenExistFile(filePath,false);
                                        EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                                    });
                                }

                                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
                                {
                                    IDCardRecogniseService.CreateText(filePath);
                                }
                                else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                                {
                                    // The workbook is created only when it does not exist yet, so
                                    // later captures add to the same file.
                                    if (!File.Exists(filePath)) { IDCardRecogniseService.CreateExcel(filePath, new Dictionary<string, string>()); }
                                }

                                string finalFPath = PathHelper.GetFinalFilePath(serviceModel,false);
                                string fName = Path.GetFileNameWithoutExtension(Path.GetFileName(finalFPath));
                                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName)
                                {
                                    idName = GetIDName(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                                    // Replace swaps the default file name for the recognised
                                    // value; for example, ".../IMG_0001.jpg" with idName "A"
                                    // becomes ".../A.jpg". An empty value keeps the default name.
                                    if (!string.IsNullOrEmpty(idName)) finalFPath = finalFPath.Replace(fName, idName);
                                }
                                else if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                                {
                                    idName = GetIDNumber(serviceModel.IdentityFormat.IDCardTypeMode, collection);
                                    if (!string.IsNullOrEmpty(idName)) finalFPath = finalFPath.Replace(fName, idName);
                                }
                                // The path passes through CreateNewNameIsExistSameFileName before
                                // it is used for the row or the image.
                                finalFPath = PathHelper.CreateNewNameIsExistSameFileName(finalFPath);

                                if (IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                                {
                                    // AppendData receives the target file, the final image path
                                    // and the recognised fields.
                                    ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, finalFPath, serviceModel.OutputInfo.OutputFormat, collection,true);
                                } 
                                // Matches JPG, Text_JPG and Excel_JPG because their enum names
                                // contain "jpg". Only those formats write the crop image to
                                // finalFPath and update its preview item.
                                if (serviceModel.OutputInfo.OutputFormat.ToString().ToLower().Contains(OutputFormatEnum.JPG.ToString().ToLower()))
                                {
                                     UpdateFolderView(index, finalFPath, folderModel[index], serviceModel);
                                } 
                            }
                        }
                        else
                        {

                            // pdf exlucde it
                            if (serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.PDF)
                            {
                                // Without recognition, only JPG and PDF reach this point. PDF is
                                // skipped because its pages stay as temporary images for the
                                // combined file.
                                string dstPath = PathHelper.GetFinalFilePath(serviceModel,false);
                                UpdateFolderView(index, dstPath, folderModel[index], serviceModel);
                            }

                        }

                        //end item process
                        ApplicationHelper.Invoke(() =>
                        {
                            // The in-loop end event is sent only when the capture has several
                            // keys; finally ends every key in any case.
                            if (index < folderModel.Count && folderModel.Count > 1)
                            {
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel[index], false));
                            }
                        });
                    }
                    //Excute While PDFOutPut
                    if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
                    {
                        // The PDF is assembled once, after all of its page images exist.
                        ExcuteWhenPDFOutPut(serviceModel,idName,idCardVm);
                    }

                }
                catch (Exception ex)
                {
                    // An exception abandons the remaining crops of this capture only; the loop
                    // goes on with the next queued path.
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // Removing the entry here leaves only the still-queued captures for the next
                    // SrcPath lookup.
                    RemoveWaitProcessList(serviceModel);
                    // Recording, disposal and memory clearing run on a separate task so the worker
                    // can start the next capture immediately. serviceModel is disposed there, so
                    // it must not be used after this point.
                    Task.Factory.StartNew(() =>
                    {
                        //保存图片记录
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });

                    ApplicationHelper.Invoke(() =>
                    {
                        // Every preview key is ended with false, including keys that
                        // UpdateFolderView already ended with true.
                        folderModel.ForEach(x => EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(x, false)));
                        idCardVm.CaptureButtonIsEnable = true;
                    });

                }
            }
            // Cleared once the queue is empty or closing has begun.
            idCardVm.IsImageProcess = false;
        }

        private static void ExcuteWhenPDFOutPut(ServiceModel serviceModel, string fName,IdCardNavigationViewModel iDCardVm)
        {
            // When a recognised value exists, the PDF is named from it. Without one, the PDF is
            // created under the normal name only if the name format does not need card data.
            // Otherwise the GUID placeholder item is deleted and PDF_Image_Create is never called.
            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF)
            {
                if (!string.IsNullOrEmpty(fName))
                {
                    CreatePDFPreview(iDCardVm, serviceModel, fName);
                }
                else
                {
                    if (serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardName && serviceModel.OutputInfo.NameFormat != NameFormatEnum.IDCardSN)
                    {
                        CreatePDFPreview(iDCardVm, serviceModel, fName);
                    }
                    else
                    {
                        // delete preview folder
                        ApplicationHelper.Invoke(()=> EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath }));
                    }
                   
                }
            }
        }

        private static void CreatePDFPreview(IdCardNavigationViewModel iDCardVm, ServiceModel serviceModel, string fName)
        {
            // Combines the temporary page images into the GUID-named DstPath. If this returns
            // false, nothing further happens.
            bool isCompeleted = PdfTifCreateHelper.PDF_Image_Create(serviceModel.DstPathList, serviceModel.DstPath, ExportApplictionHelper.Instance.SetPDFQuality(serviceModel.CompressionType));

            if (isCompeleted)
            {
                string destPath = string.Empty;
                IFileExtension fileExtionsion = IocContainer.Resolve<IFileExtension>();
                string fExtension = fileExtionsion.GetExtensionNameFromType(serviceModel.OutputInfo.OutputFormat, false);
                // Card-based names become CurrentFolderPath/fName.extension, made unique by
                // CreateNewNameIsExistSameFileName. Other names are built from the prefix, name
                // format and output format.
                if (serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName || serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                {
                    string tempPath = Path.Combine(iDCardVm.FolderParameter.CurrentFolderPath, fName + "." + fExtension);
                    destPath = PathHelper.CreateNewNameIsExistSameFileName(tempPath);
                }
                else
                {
                    destPath = PathHelper.CreateFileFullPath(iDCardVm.FolderParameter.CurrentFolderPath, iDCardVm.IDCardParameter.Prefix, iDCardVm.IDCardParameter.NameFormat.NameFormatMode, iDCardVm.IDCardParameter.OutputFormat.OutputFormatMode, fExtension, false);
                }
                // Any preview item already showing destPath is removed before the move, so the
                // folder view does not list the file twice.
                ApplicationHelper.Invoke(() =>
                   EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = destPath }));

                FileHelper.Move(serviceModel.DstPath, destPath);

                ApplicationHelper.Invoke(() =>
                {
                    // After the move, the GUID placeholder is replaced by an item that describes
                    // the final file.
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null) { ItemPath = serviceModel.DstPath });
                    FolderAddItemEventArg arg = new FolderAddItemEventArg(null);
                    arg.InitalizationWhenExistFile(destPath,false);
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, arg);
                });
            }
        }
        #region  Helper methods

        internal static void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            // Writes DstList[index] to newPath in the output format at the model's DPI. It then
            // points the preview item to newPath and ends its processing with true.
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

            ApplicationHelper.Invoke(() =>
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey) { ItemPath = newPath });
                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKey, true));
            });
        }

        /// <summary>
        /// Returns true only when the result contains the "签发机关" key; a null or empty result gives
        /// false. The worker uses this to refuse PDF output.
        /// </summary>
        internal static bool IsRepair(Dictionary<string, string> collection)
        {
            if (collection == null || collection.Count < 1)
            {
                return false;
            }
            else
            {
                if (collection.Keys.Any(s => s == "签发机关"))
                {
                    return true;
                }
            }
            return false;
        }
        internal static bool IsCollectionInvalid(Dictionary<string , string> collection)
        {
            // Returns true only for a non-empty result in which no checked field is present with
            // an empty value. The checked fields are the exact keys "姓名", "身份证号码" and "证件号码", plus
            // the first key containing "姓" and the first key containing "名". For example,
            // {"姓名":"X","身份证号码":""} gives false, and {"k":"v"} gives true because none of the
            // checked keys is present.
            if (collection == null ||collection.Count<1)
            {
                return false;
            }
            else
            {
                if(!collection.Keys.Any(s => s == "姓名")|| collection.First(s => s.Key == "姓名").Value.Length >= 1)
                    if (!collection.Keys.Any(s => s.Contains("姓")) || collection.First(s => s.Key.Contains("姓")).Value.Length >= 1)
                        if (!collection.Keys.Any(s => s.Contains("名")) || collection.First(s => s.Key.Contains("名")).Value.Length >= 1)
                            if (!collection.Keys.Any(s => s == "身份证号码") || collection.First(s => s.Key == "身份证号码").Value.Length>= 1)
                            {
                                if (!collection.Keys.Any(s => s == "证件号码") || collection.First(s => s.Key == "证件号码").Value.Length >= 1)
                                {
                                    return true;
                                }
                              
                            }
                    return false;
            }
        }

        /// <summary>
        /// For IDCARD, returns the "姓名" value. For PCN, returns the value of the first key
        /// containing "姓" followed by the value of the first key containing "名". Every other type
        /// returns an empty string, which keeps the default file name.
        /// </summary>
        private static string GetIDName(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            string fName = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    break;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("姓名")) return collection.First(s => s.Key == "姓名").Value;
                    break;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Any(s => s.Contains("姓")) && collection.Keys.Any(s => s.Contains("名"))) return collection.First(s => s.Key.Contains("姓")).Value + collection.First(s => s.Key.Contains("名")).Value;
                    break;
                case IDCardTypeEnum.VAT:
                    break;
                case IDCardTypeEnum.VLC:
                    break;
                case IDCardTypeEnum.None:
                    break;
                default:
                    break;
            }

            return fName;
        }
        /// <summary>
        /// Returns the "身份证号码" value for IDCARD and the "证件号码" value for PCN; any other type
        /// returns an empty string.
        /// </summary>
        private static string GetIDNumber(IDCardTypeEnum iDCardTypeMode, Dictionary<string, string> collection)
        {
            string fName = string.Empty;
            switch (iDCardTypeMode)
            {
                case IDCardTypeEnum.DLC:
                    break;
                case IDCardTypeEnum.IDCARD:
                    if (collection.Keys.Contains("身份证号码")) return collection.First(s => s.Key == "身份证号码").Value;
                    break;
                case IDCardTypeEnum.PCN:
                    if (collection.Keys.Contains("证件号码")) return collection.First(s => s.Key == "证件号码").Value;
                    break;
                case IDCardTypeEnum.VAT:
                    break;
                case IDCardTypeEnum.VLC:
                    break;
                case IDCardTypeEnum.None:
                    break;
                default:
                    break;
            }
            return fName;
        }
        /// <summary>
        /// Examples: (Excel, IDCARD, 6) gives "IDCARD_6Model.xls", and (Text, IDCARD, 0) gives
        /// "IDCARD.txt". JPG and PDF also get the .txt form.
        /// </summary>
        internal static string GetIdentifyName(OutputFormatEnum outputFormatEnum, IDCardTypeEnum iDCardTypeEnum, int dicCount = 0)
        {
            if (outputFormatEnum == OutputFormatEnum.Excel || outputFormatEnum == OutputFormatEnum.Excel_JPG)
            {
                return dicCount > 0 ? iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.xls" : iDCardTypeEnum.ToString() + ".xls";
            }
            else if (outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                return dicCount > 0 ? iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.txt" : iDCardTypeEnum.ToString() + ".txt";
            }
            return dicCount > 0 ? iDCardTypeEnum.ToString() + "_" + dicCount.ToString() + "Model.txt" : iDCardTypeEnum.ToString() + ".txt";
        }
        private static bool IsExcelOrText(OutputFormatEnum outputFormatEnum)
        {
            // True only for the four formats that write recognised fields to a file.
            if (outputFormatEnum == OutputFormatEnum.Excel || outputFormatEnum == OutputFormatEnum.Excel_JPG || outputFormatEnum == OutputFormatEnum.Text || outputFormatEnum == OutputFormatEnum.Text_JPG)
            {
                return true;
            }
            return false;
        }
        internal static bool CheckIdentify(ServiceOutputImageModel serviceOutputImageModel)
        {
            // Recognition is needed when fields go to a file or when the file name comes from card
            // data.
            if (IsExcelOrText(serviceOutputImageModel.OutputFormat) ||
                serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardName ||
                serviceOutputImageModel.NameFormat == NameFormatEnum.IDCardSN)
            {
                return true;
            }
            return false;
        }
        internal static void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            // The path was already taken off the list when it was dequeued; this removes the
            // matching dictionary entry under the same lock.
            lock (folderWaitProcessPath)
            {
                folderWaitProcessImage.Remove(serviceModel);
            }
        }
        private static void DeleteTempFolder(string itemKey)
        {
            // Removes a placeholder preview item by its key; AfterCapture calls this on the UI
            // dispatcher.
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }
        #endregion
        #endregion
    }
}
