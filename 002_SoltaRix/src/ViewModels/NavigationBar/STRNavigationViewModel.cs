using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.NavigationBar;
using SoltaRix.Views.SubWindows;
using HttpService;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Navigation view model for NavigationEnum.STR. Its bindable properties hold localized labels
    /// and option collections for the view, and STRParameterModel carries the user's current
    /// selections into ServiceModel creation, capture and export.
    /// </summary>
    public class STRNavigationViewModel : BaseNavigationViewModel
    {
        #region Binding Properties

        private string regionName;
        /// <summary>
        /// As with most properties here, the setter raises PropertyChanged on every assignment,
        /// even when the value is unchanged. Only CaptureButtonIsEnable and ExportVisibility skip
        /// equal values.
        /// </summary>
        public string RegionName
        {
            get { return regionName; }
            set
            {
                regionName = value;
                RaisePropertyChanged("RegionName");
            }
        }

        /// <summary>
        /// The label properties in this region are reassigned from the current language package in
        /// RegisterLanguageHandle, so they follow a language switch.
        /// </summary>
        private string recogText;
        public string RecogText
        {
            get { return recogText; }
            set
            {
                recogText = value;
                RaisePropertyChanged("RecogText");
            }
        }

        private string openCloundRecogText;
        public string OpenCloundRecogText
        {
            get { return openCloundRecogText; }
            set
            {
                openCloundRecogText = value;
                RaisePropertyChanged("OpenCloundRecogText");
            }
        }

        private bool captureButtonIsEnable = true;
        /// <summary>
        /// Starts true. AddToWaitProcess sets it false when a single-scan capture is queued, the
        /// folder worker's RunWorkerCompleted sets it false again when it restarts, and
        /// FolderImageProcessThread_DoWork sets it back to true once its queue is drained.
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get
            {
                return captureButtonIsEnable;
            }
            set
            {
                // When the value differs, the backing field is updated and a change notification
                // is raised.
                if (captureButtonIsEnable == value) return;
                captureButtonIsEnable = value;
                
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }
        private string photoButtonText;
        public string PhotoButtonText
        {
            get
            {
                return photoButtonText;
            }

            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        private string croppingName;
        public string CroppingName
        {
            get
            {
                return croppingName;

            }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private string cloundRecog;
        public string CloundRecog
        {
            get { return cloundRecog; }
            set
            {
                cloundRecog = value;
                RaisePropertyChanged("CloundRecog");
            }
        }

        private string recogMethod;

        public string RecogMethod
        {
            get { return recogMethod; }
            set
            {
                recogMethod = value;
                RaisePropertyChanged("RecogMethod");
            }
        }
        private string ticketCategory;
        /// <summary>
        /// Holds the localized label for the category selector, not the selected category; the
        /// selection lives in STRParameterModel.TicketCategory.
        /// </summary>
        public string TicketGategory
        {
            get { return ticketCategory; }

            set
            {
                ticketCategory = value;
                RaisePropertyChanged("TicketGategory");
            }
        }


        /// <summary>
        /// Backed by textRecogVisible, which starts Collapsed; InitializedModel makes it Visible
        /// only when App.SoftwareModel.IsSTRShowTextRecog equals 1, and in that case the saved
        /// cloud recognition choice is restored.
        /// </summary>
        public Visibility TextRecogVisible
        {
            get { return textRecogVisible; }

            set
            {
                textRecogVisible = value;
                RaisePropertyChanged("TextRecogVisible");
            }
        }

        /// <summary>
        /// Set false while InitForNewTemplate fetches templates asynchronously, and set true again
        /// by both its success and its failure callback, so the type selector stays locked while
        /// the fetch runs.
        /// </summary>
        public bool IsTicketTypeEnable
        {
            get { return isTicketTypeEnable; }

            set
            {
                isTicketTypeEnable = value;
                RaisePropertyChanged("IsTicketTypeEnable");
            }
        }
        private string ticketType;
        public string TicketType
        {
            get { return ticketType; }
            set
            {
                ticketType = value;
                RaisePropertyChanged("TicketType");
            }
        }

        private int ticketTypeIndex;
        public int TicketTypeIndex
        {
            get { return ticketTypeIndex; }

            set
            {
                ticketTypeIndex = value;
                RaisePropertyChanged("TicketTypeIndex");
            }
        }

        private int ticketCategoryIndex;
        public int TicketCategoryIndex
        {
            get { return ticketCategoryIndex; }

            set
            {
                ticketCategoryIndex = value;
                RaisePropertyChanged("TicketCategoryIndex");
            }
        }
        private string exportButton;
        /// <summary>
        /// Label for the export button, backed by the field exportButton.
        /// </summary>
        public string ExportText
        {
            get { return exportButton; }
            set
            {
                exportButton = value;
                RaisePropertyChanged("ExportText");
            }
        }

        private STRParameterModel sTRParameterModel = new STRParameterModel();
        /// <summary>
        /// Created by its field initializer and handed to NavigationParameter and
        /// ToolBarParameter.NavigationParameterModel in InitializedModel. The setter only replaces
        /// this field, so those two references keep the instance they were given.
        /// </summary>
        public STRParameterModel STRParameterModel
        {
            get
            {
                return sTRParameterModel;
            }

            set
            {
                sTRParameterModel = value;
                RaisePropertyChanged("STRParameterModel");
            }
        }

        private ObservableCollection<ScanOptionModel> scanOptionModels;
        /// <summary>
        /// No initializer, so it is null until InitializeScan fills it from
        /// App.SoftwareModel.ScanOptionForSTR; RegisterLanguageHandle passes it to
        /// UpdateOptionDisplayName.
        /// </summary>
        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get { return scanOptionModels; }
            set
            {
                scanOptionModels = value;
                RaisePropertyChanged("ScanOptionModels");
            }
        }

        /// <summary>
        /// Replaced by InitRegionModels, whose first option becomes STRParameterModel.Region.
        /// </summary>
        private ObservableCollection<RegionOptionModel> regionOptionModels = new ObservableCollection<RegionOptionModel>();

        public ObservableCollection<RegionOptionModel> RegionOptionModels
        {
            get { return regionOptionModels; }
            set
            {
                regionOptionModels = value;
                RaisePropertyChanged("RegionOptionModels");
            }
        }

        /// <summary>
        /// All selectable ticket types. GetTemplatesFromSDK adds the identity types, InitForRecipet
        /// adds receipt types unless a type with the same TicketType exists, and fetched templates
        /// are added unless their TemplateId exists. Loaded groups its default view by
        /// TicketCategoryName.
        /// </summary>
        private ObservableCollection<TicketTypeModel> ticketTypes = new ObservableCollection<TicketTypeModel>();
        public ObservableCollection<TicketTypeModel> TicketTypes
        {
            get { return ticketTypes; }

            set
            {
                ticketTypes = value;
                RaisePropertyChanged("TicketTypes");
            }
        }

        private Visibility exportVisibility;
        /// <summary>
        /// Visible only in ScanEnum.Multiple, where captured pages wait in the temporary view for
        /// an explicit export; InitializeScan and SelectedScanChanged set it.
        /// </summary>
        public Visibility ExportVisibility
        {
            get { return exportVisibility; }

            set
            {
                if (exportVisibility == value) return;
                exportVisibility = value;
                RaisePropertyChanged("ExportVisibility");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// All commands are created in InitializedCommand. The selection-changed commands receive
        /// an EventCommandParameter from the view, and only ExportCommand and PhotoCommand have
        /// CanExecute predicates.
        /// </summary>
        public ICommand LoadedCommand { get; set; }
        public ICommand NameFormatChangedCommand { get; set; }
        public ICommand SelectedOutputFormatChangedCommand { get; set; }
        public ICommand SelectedScanChangedCommand { get; set; }
        public ICommand SelectedTicketCategoryChangedCommand { get; set; }
        public ICommand SelectedTicketTypeChangedCommand { get; set; }
        public ICommand PhotoCommand { get; set; }
        public ICommand SelectedCroppingChangedCommand { get; set; }
        public ICommand CloudRecogClickCommand { get; set; }
        public ICommand ExportCommand { get; set; }
        public ICommand OpenRecogLinkCommand { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// FIFO of source paths for the single-scan queue, and also the lock object for
        /// folderWaitProcessImage. The worker takes the head path and looks up the dictionary entry
        /// whose key has the same SrcPath, so queued captures need distinct source paths.
        /// </summary>
        private List<string> folderWaitProcessPath = new List<string>();
        /// <summary>
        /// Maps each queued single-scan ServiceModel to the preview item keys that BeforeCapture
        /// reserved for it. Index i of the key list is paired with DstPathList[i] while processing.
        /// </summary>
        private Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();
        /// <summary>
        /// Preview keys reserved by the current BeforeCapture call; AfterCapture hands this list to
        /// the queue, or deletes its items when the service is null.
        /// </summary>
        private List<string> folderPreviews = new List<string>();
        /// <summary>
        /// FIFO of source paths for multiple-scan captures, and the lock object for
        /// multipleProcessObjectList, which maps each ServiceModel to its temporary pages.
        /// </summary>
        private List<string> multipleProcessPathList = new List<string>();
        private Dictionary<ServiceModel, List<BasePageModel>> multipleProcessObjectList = new Dictionary<ServiceModel, List<BasePageModel>>();
        /// <summary>
        /// 后台图片处理线程
        /// </summary>
        private BackgroundWorker FolderImageProcessThread { get; set; }
        /// <summary>
        /// Processes multiple-scan captures; FolderImageProcessThread processes single-scan
        /// captures. Both are set up in InitializedModel.
        /// </summary>
        private BackgroundWorker MultipleImageProcessThread { get; set; }
        /// <summary>
        /// 是否已经GroupBy了
        /// </summary>
        private bool IsHasGroupByTicketType { get; set; }
        /// <summary>
        /// Time of the previous CloudRecogClick. NullTime is never assigned, so it stays
        /// default(DateTime) and marks the state before the first click.
        /// </summary>
        private DateTime time { get; set; }
        private DateTime NullTime { get; }
        private Visibility textRecogVisible = Visibility.Collapsed;
        private bool isTicketTypeEnable = true;
        private ObservableCollection<TicketTypeModel> newTemplateTicketTypes = new ObservableCollection<TicketTypeModel>();
        /// <summary>
        /// Remembers a name format per ticket category, so SetNameFormatByTicketCategory can
        /// restore a choice when the user switches categories.
        /// </summary>
        private Dictionary<TicketGategoryEnum, NameFormatEnum> TmpNameFormat = new Dictionary<TicketGategoryEnum, NameFormatEnum>();

        #endregion

        #region Protected Functions

        /// <summary>
        /// InitializedModel builds every option collection, the parameter model and both workers
        /// before the OfficeModel group type is registered.
        /// </summary>
        protected override void InitializedAttribute()
        {
            InitializedModel();

            GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        /// <summary>
        /// ExportCommand and PhotoCommand pass CanExport and CanPhoto as their CanExecute checks;
        /// the other commands can always run.
        /// </summary>
        protected override void InitializedCommand()
        {
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedCroppingChanged);
            SelectedTicketTypeChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedTicketTypeChanged);
            SelectedScanChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedScanChanged);
            ExportCommand = new DelegateCommand<object>(Export, CanExport);
            PhotoCommand = new DelegateCommand<object>(Photo, CanPhoto);
            SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedOutputFormatChanged);
            NameFormatChangedCommand = new DelegateCommand<EventCommandParameter>(NameFormatChanged);
            CloudRecogClickCommand = new DelegateCommand<object>(CloudRecogClick);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            //重新连接智能识别
            OpenRecogLinkCommand = new DelegateCommand<EventCommandParameter>(OpenRecogLink);   
        }

        /// <summary>
        /// Re-reads every label from the current language package and refreshes the display names
        /// of each option collection. TempFileParameter may be null, so its button texts are set
        /// only when it exists.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            UpdateOptionDisplayName(ScanOptionModels);

            RecogMethod = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_RecogMethod"];
            CloundRecog = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_CloundRecog"];
            OpenCloundRecogText = LanguageHelper.CurrentPackage["Key_Visitor_OpenRecogText"];

            RecogText = LanguageHelper.CurrentPackage["Key_Visitor_TextRecogText"]; 
            RegionName = LanguageHelper.CurrentPackage["REGIONKEY"];
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            UpdateOptionDisplayName(CroppingOptionModels);

            TicketGategory = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketGategory"];

            UpdateOptionDisplayName(TicketTypes);

            TicketType = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketType"];

            ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);

            PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];

            // The name format label comes through LanguageSetHelper from
            // App.SoftwareModel.NamedByText, not from a fixed package key like the other labels.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);

            OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            UpdateOptionDisplayName(OutputFormatOptionModels);

            UpdateOptionDisplayName(RegionOptionModels);

            PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            if (TempFileParameter != null)
            {
                TempFileParameter.InsertButtonText = LanguageHelper.CurrentPackage["BOOKREPLACEKEY"];
                TempFileParameter.ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"];
                TempFileParameter.ExportButtonText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
            }
        }

        /// <summary>
        /// Prepares a capture and returns false to stop it. The ServiceModel has to pass
        /// UpdateServiceModel, and the output document named after the ticket type and category
        /// must not be open. Then cropping rectangles are set and destination paths and preview
        /// items are reserved according to the scan mode. Scan modes other than Single and Multiple
        /// reserve nothing but still return true.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            if (!UpdateServiceModel(ref service)) return false;

            // The identify name is built with null recognition values. CreateRecogFile later
            // removes the preview item at this same name when it replaces it with the recognized
            // file.
            string fName = STRExportSvc.Instance.GetIdentifyName(service.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory, null);
            // When the target file is open, a dialog is shown and the capture is refused, so
            // output is never written to a file another program holds.
            bool tryCanOpen = CheckedExcelIsOpen(this, fName);
            if (tryCanOpen)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_InfoDialog_InfoTitle"]);
                return false;
            }

            // A new list rather than Clear, because the previous list may still be held in
            // folderWaitProcessImage for a capture the worker has not reached yet.
            folderPreviews = new List<string>();

            OutputFormatEnum outPutFormat = service.OutputInfo.OutputFormat;
            // Must run before the switch, because both branches iterate
            // service.CroppingModel.ListRect.
            IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
            switch (service.ScanModel)
            {
                case ScanEnum.Single:
                    CreateSinglePage(service, fName, outPutFormat);
                    break;
                case ScanEnum.Multiple:
                    // One temporary page per cropping rectangle; for example three rectangles add
                    // three MultiPageModel pages and three destination paths.
                    for (int i = 0; i < service.CroppingModel.ListRect.Count; i++)
                    {
                        CreatePageAddToTempView(this, service, pageModelList);
                    }
                    break;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Captures the current frame of the main device straight to the service's SrcPath through
        /// VideoManager.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            return VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice);
        }

        /// <summary>
        /// Called after the frame is captured. A null service deletes the preview items that
        /// BeforeCapture reserved; otherwise a Single scan goes to the folder queue with its
        /// preview keys and any other mode to the page queue. IsImageProcess is raised first, and
        /// in every case command states are re-queried at the end.
        /// </summary>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            try
            {
                ApplicationHelper.BeginInvoke(() => { IsImageProcess = true; });
                if (service == null)
                {
                    // Preview items are deleted through Dispatcher.Invoke, on the UI thread that
                    // created them.
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        for (int i = 0; i < folderPreviews.Count; i++)
                        {
                            DeleteTempFolder(folderPreviews[i]);
                        }
                    }));
                }
                else
                {
                    if (service.ScanModel == ScanEnum.Single)
                    {
                        AddToWaitProcess(folderPreviews, service);
                    }
                    else
                    {
                        MultiCapture(service, pageModelList);
                    }
                }
               
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                ApplicationHelper.BeginInvoke(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Stores the newly chosen name format under the current ticket category so it can be
        /// restored after switching away and back.
        /// </summary>
        private void NameFormatChanged(EventCommandParameter parameter)
        {
            TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
        }

        /// <summary>
        /// 输出格式：JPG<---->PDF<---->Excel<---->TEXT
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectedOutputFormatChanged(EventCommandParameter parameter)
        {
            //如果输出格式为PDF且为多张扫描，则将"命名方式"设置为不可见
            if ((STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF
                || STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable)
                && STRParameterModel.Scan.ScanMode == ScanEnum.Multiple)
            {
                // PDF output in Multiple scan mode hides the name format selector; every other
                // combination shows it.
                STRParameterModel.NameFormatVisibility = Visibility.Collapsed;
            }
            else
            {
                STRParameterModel.NameFormatVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A null argument always allows export. Otherwise the video manager must exist, video must
        /// be showing and the license valid. The two double scan modes need timing active and
        /// exactly two export items; other modes need timing inactive and at least one item. An
        /// exception is logged and the initial true is returned.
        /// </summary>
        private bool CanExport(object arg)
        {
            if (arg == null)
            {
                return true;
            }
            bool result = true;
            VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (vm == null)
            {
                return false;
            }
            try
            {
                // NavigationParameter is the same object as STRParameterModel, assigned in
                // InitializedModel.
                if (NavigationParameter.Scan.ScanMode == ScanEnum.DoubleHorzontal || NavigationParameter.Scan.ScanMode == ScanEnum.DoubleVertical)
                {
                    result = IsTiming && GetExportList().Count == 2 && vm.MainDeviceScene.IsVideoShow && vm.IsLicense;
                }
                else
                {
                    result = !IsTiming && GetExportList().Count > 0 && vm.MainDeviceScene.IsVideoShow && vm.IsLicense;
                }
            }
            catch (Exception exception)
            {
                LogHelper.LogError(exception);
            }
            return result;
        }

        /// <summary>
        /// Builds a ServiceModel from the current STR parameters with an empty child path and
        /// exports the items from GetExportList. The Excel_JPG and Text_JPG formats are treated as
        /// image exports whatever FileHelper.CheckIsImage decided.
        /// </summary>
        private void Export(object obj)
        {
            ServiceModel serviceModel = IocContainer.Resolve<IServiceModelFactory>().CreateServiceModel(NavigationEnum.STR, STRParameterModel, ToolBarParameter, "");
            if (!UpdateServiceModel(ref serviceModel)) return;

            // 判断是否是图片模式
            serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);

            if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
            {
                serviceModel.IsImage = true;
            }

            ExportFunc(true, serviceModel, GetExportList());
        }

        /// <summary>
        /// Chooses the export route. Excel, Text, their _JPG variants and JPG go to STRExportSvc;
        /// PDF formats go to ExportApplictionHelper. The final STRExportSvc flag is false only for
        /// plain JPG with a name format that needs no recognition: JPG with DateTime passes false,
        /// JPG with IDCardName passes true, and Excel with Number passes true.
        /// </summary>
        private void ExportFunc(bool isShowProcess, ServiceModel serviceModel, List<string> srcPathList)
        {
            bool recogValue = false;

            NameFormatEnum nameFormatEnum = STRParameterModel.NameFormat.NameFormatMode;
            OutputFormatEnum output = STRParameterModel.OutputFormat.OutputFormatMode;
            string ticketType = STRParameterModel.TicketType.TicketType.ToString();
            TicketGategoryEnum ticketGategory = STRParameterModel.TicketCategory.TicketGategory;
            int templateId = STRParameterModel.TicketType.TemplateId;
            VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // These three name formats build file names from recognized fields, so recognition has
            // to run for them.
            if (nameFormatEnum == NameFormatEnum.DateNumberDetail || nameFormatEnum == NameFormatEnum.IDCardSN || nameFormatEnum == NameFormatEnum.IDCardName)
            {
                recogValue = true;
            }
            bool isWordOrText = false;
            if (output == OutputFormatEnum.Excel_JPG || output == OutputFormatEnum.Text_JPG || output == OutputFormatEnum.Excel || output == OutputFormatEnum.Text || output == OutputFormatEnum.JPG)
            {
                isWordOrText = true;
            }
            if (isWordOrText)
            {
                if(recogValue || output!=OutputFormatEnum.JPG)
                    STRExportSvc.Instance.Export(srcPathList, serviceModel, vm, ticketType, templateId, ticketGategory, nameFormatEnum, true);
                else
                    STRExportSvc.Instance.Export(srcPathList, serviceModel, vm, ticketType, templateId, ticketGategory,nameFormatEnum, false);
            }
            else
            {
                ExportApplictionHelper.Instance.Export(srcPathList, serviceModel, isShowProcess, ViewModelLocator.GetInstance().VideoManagerViewModel, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, true, false);
            }
        }

        /// <summary>
        /// Runs on the UI thread. It disables capturing, queues the capture under the lock and
        /// starts the worker only when it is idle; a busy worker picks the new entry up in its loop
        /// or from RunWorkerCompleted. Dictionary.Add throws ArgumentException if the same
        /// ServiceModel key is already queued.
        /// </summary>
        private void AddToWaitProcess(List<string> folders, ServiceModel service)
        {
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = false;
                lock (folderWaitProcessPath)
                {
                    folderWaitProcessPath.Add(service.SrcPath);
                    folderWaitProcessImage.Add(service, folders);
                }
                if (!FolderImageProcessThread.IsBusy)
                {
                    FolderImageProcessThread.RunWorkerAsync(this);
                }
            });
        }

        /// <summary>
        /// Stamps every temporary page with the capture's source path, then queues the capture for
        /// the page worker under the same lock that worker uses.
        /// </summary>
        private void MultiCapture(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            foreach (var item in pageModelList)
            {
                item.SrcPath = serviceModel.SrcPath;
            }

            ApplicationHelper.Invoke(() =>
            {
                lock (multipleProcessPathList)
                {
                    multipleProcessPathList.Add(serviceModel.SrcPath);
                    multipleProcessObjectList.Add(serviceModel, pageModelList);
                }

                // Starts the worker only when idle; a busy worker reaches the new entry in its
                // loop or through RunWorkerCompleted.
                if (!MultipleImageProcessThread.IsBusy)
                {
                    MultipleImageProcessThread.RunWorkerAsync(this);
                }
            });
        }

        /// <summary>
        /// Publishes a delete event for one preview item key.
        /// </summary>
        private static void DeleteTempFolder(string itemKey)
        {
            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(itemKey));
        }

        /// <summary>
        /// For each cropping rectangle, reserves a temporary destination image path and a preview
        /// key, in the same order, so the worker can pair DstPathList[i] with folders[i].
        /// </summary>
        private void CreateJpgFolderPreview(List<string> folders, ServiceModel service)
        {
            foreach (var item in service.CroppingModel.ListRect)
            {
                string filePath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                service.DstPathList.Add(filePath);

                string key = PathHelper.GetItemKey();
                folders.Add(key);

                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key) { IsImage = true, ModelType = 1 });
            }
        }

        /// <summary>
        /// 创建到主界面显示进度的列表
        /// </summary>
        /// <param name="service"></param>
        /// <param name="fName"></param>
        /// <param name="outPutFormat"></param>
        private void CreateSinglePage(ServiceModel service, string fName, OutputFormatEnum outPutFormat)
        {
            switch (outPutFormat)
            {
                // One image preview per cropping rectangle, all written as images.
                case OutputFormatEnum.JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    service.IsImage = true;
                    break;
                // All cropped images go into one PDF with a GUID name in the current folder, so
                // folderPreviews gets a single key however many rectangles there are. The worker
                // therefore sends the begin event only for the first image.
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.PDF_Searchable:
                    service.IsImage = false;
                    service.DstPath = Path.Combine(FolderParameter.CurrentFolderPath, Guid.NewGuid() + ".pdf");
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        string filePath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                        service.DstPathList.Add(filePath);
                    }
                    string key = PathHelper.GetItemKey();

                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
                    {
                        ItemPath = service.DstPath,
                        IsImage = false,
                        IsProcess = true
                    });

                    folderPreviews.Add(key);
                    break;
                // Text and Excel reserve temporary image paths through the Navigation and
                // ChildPath overload; CreateFolderPreview then adds the document preview under the
                // identify name fName.
                case OutputFormatEnum.Text:
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }
                    CreateFolderPreview(folderPreviews, service, fName);
                    break;
                // The image previews are created first, so index i of DstPathList still maps to
                // image key i and the document key comes after them.
                case OutputFormatEnum.Text_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, fName);
                    service.IsImage = true;

                    break;
                case OutputFormatEnum.Excel:
                    foreach (var item in service.CroppingModel.ListRect)
                    {
                        service.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(service.Navigation, service.ChildPath));
                    }
                    CreateFolderPreview(folderPreviews, service, fName);
                    break;
                case OutputFormatEnum.Excel_JPG:
                    CreateJpgFolderPreview(folderPreviews, service);
                    CreateFolderPreview(folderPreviews, service, fName);
                    service.IsImage = true;
                    break;
            }
        }

        /// <summary>
        /// Adds one temporary page with export enabled and reserves its destination and display
        /// paths in the same order as the page list, so page s matches DstList[s] in the page
        /// worker. The published event puts the page into the temporary view.
        /// </summary>
        private static void CreatePageAddToTempView(STRNavigationViewModel vm, ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            MultiPageModel fileModel = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(fileModel);
      
            serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            serviceModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(serviceModel.Navigation, serviceModel.ChildPath));
            EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(vm, new TempFileCollectionChangedEventArgs { FileModel = fileModel });
        }

        /// <summary>
        /// Groups the ticket types by category name in the selector, once per view model instance;
        /// the flag keeps repeated Loaded events from adding more grouping.
        /// </summary>
        private void Loaded(EventCommandParameter e)
        {
            STRNavigationView view = e.Parameter as STRNavigationView;
            if (!IsHasGroupByTicketType)
            {
                IsHasGroupByTicketType = true;

                ICollectionView collection = CollectionViewSource.GetDefaultView(TicketTypes);
                PropertyGroupDescription sorter = new PropertyGroupDescription("TicketCategoryName");
                if (!collection.GroupDescriptions.Contains(sorter))
                {
                    collection.GroupDescriptions.Add(sorter);
                }
            }
        }
        /// <summary>
        /// Shows the cloud recognition tutorial as a modal dialog unless it was dismissed before.
        /// Ticking "do not show again" sets the STRExportSvc flag so later calls do nothing.
        /// </summary>
        private void OpenRecogLink(EventCommandParameter parameter)
        {
            if (!STRExportSvc.Instance.Key_STR_CloudRecogTeach)
            {
                 CloudRecogTutorialViewModel vm = new CloudRecogTutorialViewModel();
                CloudRecogTutorialWindow window = new CloudRecogTutorialWindow();
                window.DataContext = vm;
                window.ShowDialog();

                if (window.IsNotShowAgain == true)
                {
                    STRExportSvc.Instance.Key_STR_CloudRecogTeach = true;
                }
            }
        }
        /// <summary>
        /// Warns when two clicks are less than a second apart but still carries out the change. A
        /// gap of 0.4 s has Seconds 0 and warns; a gap of 1.2 s has Seconds 1 and does not. With
        /// cloud recognition on, receipt types are added and new templates are fetched
        /// synchronously; with it off, only identity types remain.
        /// </summary>
        private void CloudRecogClick(object e)
        {
            //两次点击的时间间隔小于1s
            if(time == NullTime) //第一次点击
            {
                time = DateTime.Now.ToLocalTime();
            }
            else
            {
                DateTime NewTime = DateTime.Now.ToLocalTime();
                TimeSpan span = NewTime.Subtract(time);
                if (span.Days == 0 && span.Hours == 0 && span.Minutes == 0 && span.Seconds < 1)
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_ClickTooOften"]);
                }
                time = NewTime;
            }
            if (STRParameterModel.IsCloudRecog)
            {
                InitForRecipet();
                InitForNewTemplate(true);
            }
            else
            {
                //删除非证件类的模板
                int count = TicketTypes.Count;
                // Each pass removes one non-identity type, and passes that find none are skipped.
                // For example, six types with two identity types give four removals and two
                // skipped passes.
                for(int i = 0; i<count; i++)
                {
                    var item = TicketTypes.FirstOrDefault(o => o.TicketType != TicketTypeEnum.IDCard && o.TicketType != TicketTypeEnum.Passport);
                    if (item == null) continue;

                    TicketTypes.Remove(item);
                }
                // At least one identity type must remain; with none, FirstOrDefault returns null
                // and reading its TicketCategory on the next line throws.
                STRParameterModel.TicketType = TicketTypes.FirstOrDefault();
                STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;

                SetNameFormatByTicketCategory();
            }
        }

        /// <summary>
        /// Multiple mode shows the export button and hides the name format for PDF output, leaving
        /// it as it was for other outputs. Other modes show the name format and hide export. The
        /// published event tells other components about the new mode.
        /// </summary>
        private void SelectedScanChanged(EventCommandParameter obj)
        {
            if (STRParameterModel.Scan.ScanMode == ScanEnum.Multiple)
            {
                ExportVisibility = Visibility.Visible;
                if (STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF
                || STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable)
                {
                    STRParameterModel.NameFormatVisibility = Visibility.Collapsed;
                }
            }
            else
            {
                STRParameterModel.NameFormatVisibility = Visibility.Visible;
                ExportVisibility = Visibility.Collapsed;
            }

            // 扫描模式切换
            EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg { Scan = STRParameterModel.Scan.ScanMode });
        }

        /// <summary>
        /// Publishes the new cropping mode so other components can switch between manual and
        /// automatic cropping.
        /// </summary>
        private void SelectedCroppingChanged(EventCommandParameter obj)
        {
            // 裁剪模式切换
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(
                null,
                new ManualCropingChangedEventArgs
                {
                    Cropping = STRParameterModel.Cropping.CroppingMode
                }
            );
        }

        /// <summary>
        /// Starts a capture through the base ExcuteAction with this navigation, its parameter model
        /// and the toolbar model.
        /// </summary>
        private void Photo(object obj)
        {
            ExcuteAction(Navigation, STRParameterModel, ToolBarParameter);
        }

        /// <summary>
        /// Capturing is allowed whenever the base CaptureButtonCanIsEnable check allows it.
        /// </summary>
        private bool CanPhoto(object obj)
        {
            return CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// Applies a ticket type picked in the ComboBox that sent the event; a null or disabled
        /// item is ignored. Picking the new-template entry opens AddSTRTemplate. On confirmation,
        /// templates are fetched synchronously, the auth code is saved, templates with unseen
        /// TemplateIds are added, and the first NewTemplate-category type is selected. Display
        /// names and visible name formats are refreshed afterwards.
        /// </summary>
        private void SelectedTicketTypeChanged(EventCommandParameter obj)
        {
            ComboBox cmb = obj.Sender as ComboBox;
            TicketTypeModel type = cmb.SelectedItem as TicketTypeModel;

            if (type == null) return;

            if (!type.ItemIsEnable)
                return;

            STRParameterModel.TicketType = type;
            STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;

            if (STRParameterModel.TicketType != null && STRParameterModel.TicketType.TicketType == TicketTypeEnum.NewTemplate)
            {
                AddSTRTemplate add = new AddSTRTemplate();
                var res = add.ShowDialog();
                if (res == true)
                {
                    GetNewTemplate();
                    if (newTemplateTicketTypes != null && newTemplateTicketTypes.Count > 0)
                    {
                        // Saves the auth code so the asynchronous GetNewTemplate can fall back to
                        // it at the next start when STRExportSvc has none.
                        LastSettingHelper.WriteValue("STR_AuthCode", STRExportSvc.Instance.AuthCode);
                        foreach (var item in newTemplateTicketTypes)
                        {
                            if (!TicketTypes.Any(o => o.TemplateId == item.TemplateId))
                                TicketTypes.Add(item);
                        }
                        STRParameterModel.TicketType = TicketTypes.FirstOrDefault(o => o.TicketCategory.TicketGategory == TicketGategoryEnum.NewTemplate);
                    }
                }
            }
            else if (STRParameterModel.TicketType == null)
            {
                STRParameterModel.TicketType = TicketTypes.FirstOrDefault(o => o.TicketCategory.TicketGategory == TicketGategoryEnum.Indentification);
            }
            UpdateOptionDisplayName(TicketTypes);

            SetNameFormatByTicketCategory();
        }

        /// <summary>
        /// 根据票据类别设置命名方式标准
        /// </summary>
        private void SetNameFormatByTicketCategory()
        {
            if (STRParameterModel.TicketCategory.TicketGategory == TicketGategoryEnum.Receipt || STRParameterModel.TicketCategory.TicketGategory==TicketGategoryEnum.NewTemplate)
            {
                foreach (var item in NameFormatOptionModels)
                {
                    if (item.NameFormatMode == NameFormatEnum.DateNumberDetail || item.NameFormatMode == NameFormatEnum.DateTime || item.NameFormatMode == NameFormatEnum.Number)
                    {
                        item.IsVisible = Visibility.Visible;
                    }
                    else
                    {
                        item.IsVisible = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                foreach (var item in NameFormatOptionModels)
                {
                    if (item.NameFormatMode == NameFormatEnum.IDCardName || item.NameFormatMode == NameFormatEnum.DateTime || item.NameFormatMode == NameFormatEnum.Number || item.NameFormatMode == NameFormatEnum.IDCardSN)
                    {
                        item.IsVisible = Visibility.Visible;
                    }
                    else
                    {
                        item.IsVisible = Visibility.Collapsed;
                    }
                }
            }

            if (TmpNameFormat.ContainsKey(STRParameterModel.TicketCategory.TicketGategory))
            {
                NameFormatEnum tmp = TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory];
                // The entry for the current category is overwritten with the mode selected before
                // this call.
                TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
                // Example: switching to Receipt with IDCardName remembered finds it hidden, so the
                // first visible option in the order set by InitailizedNameFormat is taken, which
                // is Number.
                if (NameFormatOptionModels.Any(o => o.NameFormatMode == tmp && o.IsVisible == Visibility.Visible))
                    STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode == tmp && o.IsVisible == Visibility.Visible);
                else
                    STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.IsVisible == Visibility.Visible);
            }
            else
            {
                STRParameterModel.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.IsVisible == Visibility.Visible);
            }
        }

        /// <summary>
        /// Runs on the worker thread until the page queue is empty. For each capture it loads the
        /// source image, runs BeforeProcess at the preview resolution, copies the detected points
        /// into the pages, then processes, saves and shows each page. Failures are logged per page
        /// or per capture, and EndAction runs for every capture taken from the queue.
        /// </summary>
        private void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            STRNavigationViewModel vm = e.Argument as STRNavigationViewModel;
            while (multipleProcessPathList.Count > 0)
            {
                KeyValuePair<ServiceModel, List<BasePageModel>> keyValue;
                lock (multipleProcessPathList)
                {
                    // The head path is read and removed under the lock that MultiCapture uses, and
                    // its entry is found by matching SrcPath.
                    keyValue = multipleProcessObjectList.First(x => x.Key.SrcPath == multipleProcessPathList[0]);
                    if (multipleProcessPathList.Count > 0) multipleProcessPathList.RemoveAt(0);
                }

                ServiceModel serviceModel = keyValue.Key;
                List<BasePageModel> pageModels = keyValue.Value;
                BasePageModel currentProcess = null;
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath,0,0);
                    // A failed load leaves Src at IntPtr.Zero; processing is skipped, but the
                    // finally block still ends the capture.
                    if (serviceModel.Src != IntPtr.Zero)
                    {
                        List<ImageInfoModel> imageResult = IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, vm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width, vm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height, false);

                        // Points are copied only while results remain; for example three
                        // destinations with two results update pages 0 and 1.
                        for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                        {
                            if (imageResult.Count > i)
                            {
                                PointHelper.CopyPointFromImageInfoModel(pageModels[i], imageResult[i]);
                            }
                        }

                        // Needs a page for each DstList index, matching the one page per cropping
                        // rectangle that BeforeCapture created.
                        for (int s = 0; s < serviceModel.DstList.Count; s++)
                        {
                            try
                            {
                                currentProcess = pageModels[s];
                                ApplicationHelper.Invoke(new Action(() =>
                                {
                                    currentProcess.IsProcessing = true;
                                    CommandManager.InvalidateRequerySuggested();
                                }));
                                IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, s,0);
                                ImageProcessHelper.SaveImage(serviceModel.DstPathList[s], serviceModel.DstList[s], serviceModel.xDPI, serviceModel.yDPI);
                                IocContainer.Resolve<IUpdateTempUIWhenProcessComplete>().UpdateTempUi(currentProcess, serviceModel, serviceModel.DstPathList[s]);
                            }
                            catch (Exception processException)
                            {
                                LogHelper.LogError(processException);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.LogError("MultipleImageProcessThread_DoWork error:" + ex);
                }
                finally
                { 
                    CommandManager.InvalidateRequerySuggested();
                    // EndAction receives only the last page this loop touched, or null if no page
                    // was reached.
                    EndAction(serviceModel, currentProcess);
                }
            }
            // This is reached only when the queue is empty. A capture queued after this check
            // starts the worker again from its RunWorkerCompleted.
            vm.IsImageProcess = false;
            // CancelAsync only sets a pending flag on the worker, since the loop has already
            // ended.
            vm.MultipleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Marks the given page as finished and removes the capture from the dictionary under the
        /// queue lock. On a separate task it then hands the source image to SaveImageHelper,
        /// disposes the ServiceModel and clears memory, so the worker can go on to the next
        /// capture.
        /// </summary>
        private void EndAction(ServiceModel serviceModel, BasePageModel currentProcess)
        {
            if (currentProcess != null)
            {
                currentProcess.IsProcessing = false;
                currentProcess.IsProcessComplate = true;
            }
            lock (multipleProcessPathList)
            {
                if (multipleProcessObjectList.Any(o => o.Key.SrcPath == serviceModel.SrcPath))
                    multipleProcessObjectList.Remove(serviceModel);
            }
            Task.Factory.StartNew(() =>
            {
                SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                serviceModel.Dispose();
                User32Helper.ClearMemory();
            });
        }
        /// <summary>
        /// Runs on the worker thread until the single-scan queue is empty or the software is
        /// closing. BeforeProcess uses a fixed 1920x1080, unlike the page worker, which uses the
        /// preview resolution. Each cropped image is announced to its preview item, processed and
        /// saved, then turned into PDF, Excel/Text or renamed image output. Entries are removed and
        /// disposed in finally even after a failure.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                KeyValuePair<ServiceModel, List<string>> keyValue;
                lock (folderWaitProcessPath)
                {
                    keyValue = folderWaitProcessImage.First(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0) folderWaitProcessPath.RemoveAt(0);
                }
                ServiceModel serviceModel = keyValue.Key;
                List<string> folderModel = keyValue.Value;
                try
                {
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, 1920, 1080, false);
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            // Guards the PDF case, whose capture has a single preview key for all
                            // images, so only image 0 announces the start.
                            if (i < folderModel.Count)
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folderModel[i]));
                        });

                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i,0);
                        ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);
                        bool exporErrorFlag = false;
                        // GetRecogColletion returning true is treated as success: only then is a
                        // recognized PDF file name built. Otherwise pdfName stays empty. The
                        // callback ends processing for every preview key of the capture.
                        if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.PDF_Searchable)
                        {
                            string pdfName = string.Empty;
                            if (STRExportSvc.Instance.CheckIdentify(serviceModel.OutputInfo))
                            {
                               
                                bool isGroupRecog = false;
                                List<Dictionary<string, string>> mrContents = new List<Dictionary<string, string>>();
                                int typeFromRecog = -1;
                                exporErrorFlag = STRExportSvc.Instance.GetRecogColletion(serviceModel.DstPathList[i], serviceModel, STRParameterModel.TicketType.TemplateId, ref isGroupRecog, ref mrContents, ref typeFromRecog);
                                if (exporErrorFlag)
                                {
                                    pdfName = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, mrContents.FirstOrDefault(), STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);
                                }
                            }
                            STRExportSvc.Instance.ExcuteWhenPDFOutPut(serviceModel, pdfName, () => 
                            {
                                Application.Current.Dispatcher.Invoke(() => {
                                    folderModel.ForEach(o => EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(o, false)));
                                });
                            });
                        }
                        else
                        {
                            #region Word或Txt
                            // Excel and Text output goes through CreateRecogFile. Math.Min clamps
                            // the key index: three images with one document key all use key 0,
                            // while Text_JPG maps image i to its image key i.
                            if (STRExportSvc.Instance.IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                            {
                                CreateRecogFile(i, serviceModel, folderModel[Math.Min(i, folderModel.Count - 1)]);
                            }
                            else
                            {
                                //如果不需要识别，就重新生成图片名字
                                List<Dictionary<string, string>> mrContents = new List<Dictionary<string, string>>();
                                bool isGroupRecog = false;
                                bool needRecog = false;
                                string pdfName = string.Empty;
                                if (serviceModel.OutputInfo.NameFormat==NameFormatEnum.DateNumberDetail|| serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardName || serviceModel.OutputInfo.NameFormat == NameFormatEnum.IDCardSN)
                                {
                                    needRecog = true;
                                    int typeFromRecog = -1;
                                    exporErrorFlag = STRExportSvc.Instance.GetRecogColletion(serviceModel.DstPathList[i], serviceModel, STRParameterModel.TicketType.TemplateId, ref isGroupRecog, ref mrContents, ref typeFromRecog);
                                    
                                }
                                if((exporErrorFlag&& needRecog )|| !needRecog)
                                {
                                    Dictionary<string, string> recogDict = new Dictionary<string, string>();
                                 
                                    if (mrContents.Count > 0)
                                    {
                                        recogDict = mrContents.FirstOrDefault();
                                    }
                                    pdfName = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, recogDict, STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);

                                }

                                UpdateFolderView(i, pdfName, folderModel[i], serviceModel);
                            }
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Only the stack trace is logged; the finally block still removes and disposes
                    // the capture.
                    LogHelper.LogError(ex.StackTrace);
                }
                finally
                {
                    RemoveWaitProcessList(serviceModel);
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }

            // Also runs when the loop stops because the software is closing, so the capture button
            // is re-enabled and the busy flag cleared on the UI thread.
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = true;
                IsImageProcess = false;
            });
        }

        /// <summary>
        /// Recognizes image i and writes its fields into the Excel or text document. On failure,
        /// the placeholder preview at the unrecognized identify name is removed and the item's
        /// processing ends. On success, the document path is built from the recognized values, a
        /// text file is created (an Excel file only when missing), and the placeholder is replaced
        /// by an entry for that file. The data is then appended, and for _JPG formats the image is
        /// renamed.
        /// </summary>
        private void CreateRecogFile(int i, ServiceModel serviceModel, string folderModel)
        {
            string filePath; //文件路径
            string fileNameWithNoSuffix = string.Empty;

            bool isGroupRecog = false;
            string fileNameWithSuffix = String.Empty;
            List<Dictionary<string, string>> mrContents = new List<Dictionary<string, string>>();
            int typeFromRecog = -1;
            bool exporErrorFlag = STRExportSvc.Instance.GetRecogColletion(serviceModel.DstPathList[i], serviceModel, STRParameterModel.TicketType.TemplateId, ref isGroupRecog, ref mrContents, ref typeFromRecog);

            if (!exporErrorFlag)
            {
                LogHelper.LogInfo("Recog failed");
                ApplicationHelper.BeginInvoke(new Action(() => {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null)
                    {
                        ItemPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory, null)),
                    });
                }));
                ApplicationHelper.Invoke(() => {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel, false));
                });
            }
            else
            {
                var recogValue = mrContents.FirstOrDefault();
                fileNameWithNoSuffix = STRExportSvc.Instance.CreateRecogFileName(i, serviceModel, recogValue, STRParameterModel.TicketType.TicketType, STRParameterModel.TicketCategory.TicketGategory);
                filePath = "";
                // TemplateId 0 is the Automatic type added by InitForRecipet. In that case a type
                // reported by recognition (greater than zero) is cast to TicketTypeEnum, and its
                // name chooses the document instead of the selected type.
                if (STRParameterModel.TicketType.TemplateId == 0 && typeFromRecog > 0)
                {
                    filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, ((TicketTypeEnum)typeFromRecog).ToString(), STRParameterModel.TicketCategory.TicketGategory, recogValue));
                }
                else
                {
                    filePath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory, recogValue));
                }
                if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Text_JPG)
                {
                    // CreateText runs on every success with no existence check, while CreateExcel
                    // runs only when the workbook does not exist yet.
                    IDCardRecogniseService.CreateText(filePath);
                }
                else if (serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                {
                    if (!File.Exists(filePath))
                    {
                        IDCardRecogniseService.CreateExcel(filePath, new Dictionary<string, string>());
                    }
                }

                ApplicationHelper.Invoke(new Action(() => {
                    EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(null)
                    {
                        ItemPath = Path.Combine(serviceModel.CurrentNavigationFolderPath, STRExportSvc.Instance.GetIdentifyName(serviceModel.OutputInfo.OutputFormat, STRParameterModel.TicketType.TicketType.ToString(), STRParameterModel.TicketCategory.TicketGategory, null)),
                    });
                    var args = new FolderAddItemEventArg(null);
                    args.InitalizationWhenExistFile(filePath, false);

                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, args);

                }));

                // The result of PathHelper.CreateNewNameIsExistSameFileName on the recognized base
                // name is both the file name written with grouped recognition data and the new
                // path for a _JPG image.
                fileNameWithSuffix = PathHelper.CreateNewNameIsExistSameFileName(fileNameWithNoSuffix);

                if (STRExportSvc.Instance.IsExcelOrText(serviceModel.OutputInfo.OutputFormat))
                {
                    // Grouped recognition appends one record together with the image file name.
                    // Otherwise each record is appended with no file name, and only the first
                    // record gets true as its last argument.
                    if (isGroupRecog)
                    {
                        ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, fileNameWithSuffix, serviceModel.OutputInfo.OutputFormat, mrContents.FirstOrDefault(), true);
                    }
                    else
                    {
                        
                        for (int g = 0; g < mrContents.Count; g++)
                            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(filePath, "", serviceModel.OutputInfo.OutputFormat, mrContents[g], g == 0 ? true : false);
                    }
                }

                // A case-insensitive name test: "Text_JPG" and "Excel_JPG" contain "jpg", so their
                // images are renamed, while "Text" and "Excel" do not and just end the preview
                // item.
                if (serviceModel.OutputInfo.OutputFormat.ToString().ToLower().Contains(OutputFormatEnum.JPG.ToString().ToLower()))
                {
                    UpdateFolderView(i, fileNameWithSuffix, folderModel, serviceModel);
                }
                else
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderModel, false));
                }
            }
        }

        /// <summary>
        /// Writes processed image index to newPath in the capture's output format, then on the UI
        /// thread points the preview item at the new path when there is one and ends its processing
        /// when a key is given.
        /// </summary>
        private void UpdateFolderView(int index, string newPath, string folderKey, ServiceModel serviceModel)
        {
            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[index], newPath, serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
            ApplicationHelper.Invoke(() =>
            {
                if (!String.IsNullOrEmpty(newPath))
                {
                    EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderKey) { ItemPath = newPath });
                }

                if (!String.IsNullOrEmpty(folderKey))
                {
                    EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folderKey, false));
                }
            });
        }

        /// <summary>
        /// Removes the finished capture from the dictionary under the queue lock; the path was
        /// already dequeued when the work started.
        /// </summary>
        private void RemoveWaitProcessList(ServiceModel serviceModel)
        {
            lock (folderWaitProcessPath)
            {
                folderWaitProcessImage.Remove(serviceModel);
            }
        }

        /// <summary>
        /// Fetches the account's templates synchronously into newTemplateTicketTypes, which is
        /// cleared first and stays empty when no URL is configured. Offline, a dialog is shown and
        /// nothing is fetched. Online, the auth code is appended as the acs query parameter and the
        /// JSON reply is deserialized. Each result becomes a type in the NewTemplate category whose
        /// TemplateId and TicketType both come from item.type.
        /// </summary>
        private void GetNewTemplate()
        {
            newTemplateTicketTypes.Clear();
            string resStr = "";
            GetSTRModelResp resp = null;
            string baseUrl = App.SoftwareModel.STRGetTemplateUrl;// 网址
            if (String.IsNullOrEmpty(baseUrl)) return;
            if (UpdateService.Instance.CheckInternetConnection()) // 有网
            {
                try
                {
                    // Ensures the query string starts after a "?" before the acs parameter is
                    // appended.
                    if (!baseUrl.EndsWith("?"))
                    {
                        baseUrl += "?";
                    }
                    string url = "";
                    url = baseUrl + "acs=" + STRExportSvc.Instance.AuthCode;
                    resStr = UpdateService.Instance.Get(url);

                    resp = JsonConvert.DeserializeObject<GetSTRModelResp>(resStr);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.StackTrace);
                }
                // A failed request or parse is logged and leaves resp null, so the method returns
                // with an empty list.
                if (resp == null || resp.result == null) return;
                foreach (var item in resp.result)
                {
                    newTemplateTicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = item.type,
                        TicketType = (TicketTypeEnum)item.type,
                        DisplayName = item.name,
                        DisplayKey = item.name,
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = TicketGategoryEnum.NewTemplate,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_NewTemplate",
                            DisplayName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"],
                    });
                }
            }
            else //无网
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
            }
        }

        /// <summary>
        /// Fetches templates on a background task and reports through callbacks on the dispatcher.
        /// When STRExportSvc has no auth code, the code saved in last settings is used. Unlike the
        /// synchronous overload, no connectivity check or dialog is involved. The result counts as
        /// success only with a non-empty result list; any exception or empty reply runs failAction.
        /// </summary>
        private void GetNewTemplate(Action action, Action failAction)
        {
            newTemplateTicketTypes.Clear();
            string resStr = "";
            GetSTRModelResp resp = null;
            string baseUrl = App.SoftwareModel.STRGetTemplateUrl;// 网址
            if (String.IsNullOrEmpty(baseUrl)) return;
            Task.Factory.StartNew(() =>
            {
                try
                {
                    if (!baseUrl.EndsWith("?"))
                    {
                        baseUrl += "?";
                    }
                    string url = "";
                    if (String.IsNullOrEmpty (STRExportSvc.Instance.AuthCode))
                        url = baseUrl + "acs=" + LastSettingHelper.ReadValue<string>("STR_AuthCode");
                    else
                        url = baseUrl + "acs=" + STRExportSvc.Instance.AuthCode;

                    resStr = UpdateService.Instance.Get(url);

                    resp = JsonConvert.DeserializeObject<GetSTRModelResp>(resStr);
                    if (resp != null && resp.result != null && resp.result.Count > 0)
                        return true;
                    return false;
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.StackTrace);
                    return false;
                }
            }).ContinueWith(result=> {
                // The task catches its own exceptions and returns false, so reading Result here
                // gets a value instead of throwing.
                if (result.Result)
                {
                    // The list is filled on the dispatcher, and action runs after it is filled, so
                    // callers can merge newTemplateTicketTypes there.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        if (resp == null) return;
                        foreach (var item in resp.result)
                        {
                            newTemplateTicketTypes.Add(new TicketTypeModel
                            {
                                TemplateId = item.type,
                                TicketType = (TicketTypeEnum)item.type,
                                DisplayName = item.name,
                                DisplayKey = item.name,
                                TicketCategory = new TicketCategoryModel
                                {
                                    TicketGategory = TicketGategoryEnum.NewTemplate,
                                    DisplayKey = "Key_NavigationBar_STR_TicketCategory_NewTemplate",
                                    DisplayName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"]
                                },
                                TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_NewTemplate"],
                            });
                        }
                        action?.Invoke();
                    }));
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        failAction?.Invoke();
                    }));
                }
            });
        }

        /// <summary>
        /// 关闭界面,写入配置文件
        /// </summary>
        public void WriteLastSetting()
        {
            LastSettingHelper.WriteValue("STR_Path", FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("STR_Crop", STRParameterModel.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("STR_Scan", STRParameterModel.Scan.ScanMode);
            LastSettingHelper.WriteValue("STR_IsCloudRecog", STRParameterModel.IsCloudRecog);
            LastSettingHelper.WriteValue("STR_Output", STRParameterModel.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("STR_Effect", STRParameterModel.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("STR_Prefix", STRParameterModel.Prefix);
            LastSettingHelper.WriteValue("STR_Names", STRParameterModel.NameFormat.NameFormatMode);
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public void InitailizedOutputFormat()
        {
            OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForTicket);
            STRParameterModel.OutputFormat = NavigationHelper.GetOutputOptionByKey(OutputFormatOptionModels, "STR_Output");
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        public void InitailizedImageSetting()
        {
            ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForSTR);
            STRParameterModel.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(ImageSettingOptionModels, "STR_Effect");
        }

        /// <summary>
        /// Restores the saved file name prefix, falling back to "IMG_" when nothing is saved or the
        /// saved value is empty.
        /// </summary>
        public void InitailizedPrefix()
        {
            STRParameterModel.Prefix = LastSettingHelper.ReadValue<string>("STR_Prefix");
            if (String.IsNullOrEmpty(STRParameterModel.Prefix)) STRParameterModel.Prefix = "IMG_";
        }

        /// <summary>
        /// The five options are added in a fixed order, and that order decides which option
        /// FirstOrDefault picks in SetNameFormatByTicketCategory. Recording the initial format
        /// needs STRParameterModel.TicketCategory, so InitializeTicketCategory must run first.
        /// </summary>
        public void InitailizedNameFormat()
        {
            NameFormatOptionModels = new ObservableCollection<NameFormatOptionModel>();
            NameFormatOptionModels.Add(new NameFormatOptionModel { NameFormatMode = NameFormatEnum.IDCardName, DisplayKey = "Key_NamedBy_Name" });
            NameFormatOptionModels.Add(new NameFormatOptionModel { NameFormatMode = NameFormatEnum.IDCardSN, DisplayKey = "Key_NamedBy_IDNumber" });
            NameFormatOptionModels.Add(new NameFormatOptionModel { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            NameFormatOptionModels.Add(new NameFormatOptionModel { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            NameFormatOptionModels.Add(new NameFormatOptionModel { NameFormatMode = NameFormatEnum.DateNumberDetail, DisplayKey = "Key_NamedBy_DateNumberDetail" });
            STRParameterModel.NameFormat = NavigationHelper.GetNameFormatOptionByKey(NameFormatOptionModels, "STR_Names");
            TmpNameFormat[STRParameterModel.TicketCategory.TicketGategory] = STRParameterModel.NameFormat.NameFormatMode;
        }

        /// <summary>
        /// Builds the cropping options for STR and selects the one saved under STR_Crop.
        /// </summary>
        private void InitializedCropping()
        {
            CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForSTR);
            STRParameterModel.Cropping = NavigationHelper.GetCroppingOptionByKey(CroppingOptionModels, "STR_Crop");
        }

        /// <summary>
        /// Restores the saved scan mode and applies the same visibility rules as
        /// SelectedScanChanged, without publishing a scan change event; the PDF check runs at the
        /// end of InitializedModel.
        /// </summary>
        private void InitializeScan()
        {
            ScanOptionModels = ContextMenuHelper.GetContextMenuCollection<ScanOptionModel, ScanEnum>(App.SoftwareModel.ScanOptionForSTR);
            STRParameterModel.Scan = NavigationHelper.GetScanOptionByKey(ScanOptionModels, "STR_Scan");
            if (STRParameterModel.Scan.ScanMode == ScanEnum.Multiple)
            {
                ExportVisibility = Visibility.Visible;
            }
            else
            {
                STRParameterModel.NameFormatVisibility = Visibility.Visible;
                ExportVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Adds the SDK identity types, and when cloud recognition is on, the receipt types and the
        /// new templates. The first type, which is the first SDK template when there is one, is
        /// then selected with its category. When called with isAsync true, fetched templates arrive
        /// later and do not change this selection. At least one type must exist, or reading
        /// TicketCategory throws.
        /// </summary>
        private void InitializeTicketCategory(bool isAsync = false)
        {
            GetTemplatesFromSDK();
            if (STRParameterModel.IsCloudRecog)
            {
                InitForRecipet();
                InitForNewTemplate(isAsync);
            }

            STRParameterModel.TicketType = TicketTypes.FirstOrDefault();
            STRParameterModel.TicketCategory = STRParameterModel.TicketType.TicketCategory;
        }

        /// <summary>
        /// 初始化新模板
        /// </summary>
        private void InitForNewTemplate(bool async = false)
        {
            if (async)
            {
                IsTicketTypeEnable = false;
                GetNewTemplate(() => {
                    IsTicketTypeEnable = true;
                    NewTempAfterAction();
                    UpdateOptionDisplayName(TicketTypes);
                }, () =>
                {
                    IsTicketTypeEnable = true;
                    if (!TicketTypes.Any(o => o.TemplateId == -1))
                    {
                        AddNewIdTemplate();
                    }
                    UpdateOptionDisplayName(TicketTypes);
                });
            }
            else
            {
                GetNewTemplate();
                NewTempAfterAction();
            }
        }

        private void AddNewIdTemplate()
        {
        }

        /// <summary>
        /// Adds fetched templates whose TemplateId is not in TicketTypes yet, so fetching again
        /// does not duplicate entries.
        /// </summary>
        private void NewTempAfterAction()
        {
            if (newTemplateTicketTypes != null && newTemplateTicketTypes.Count > 0)
            {
                foreach (var item in newTemplateTicketTypes)
                {

                    if (!TicketTypes.Any(o => item.TemplateId == o.TemplateId))
                        TicketTypes.Add(item);
                }
            }
            AddNewIdTemplate();
        }

        /// <summary>
        /// Adds the Automatic, normal receipt, electronic receipt and train ticket types, which
        /// share one receipt category instance, each only if its TicketType is missing. Repeated
        /// calls from CloudRecogClick therefore add nothing twice. TemplateId 0 on Automatic is the
        /// value CreateRecogFile checks.
        /// </summary>
        private void InitForRecipet()
        {
            TicketCategoryModel ticketCategoryForRecipt = new TicketCategoryModel
            {
                TicketGategory = TicketGategoryEnum.Receipt,
                DisplayKey = "Key_NavigationBar_STR_TicketCategory_Ticket",
            };
            string ticketCategoryForReciptDisplayName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_Ticket"];
            if (!TicketTypes.Any(o => o.TicketType == TicketTypeEnum.Automatic))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 0,
                    TicketType = TicketTypeEnum.Automatic,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Auto",
                    TicketCategory = ticketCategoryForRecipt,
                    TicketCategoryName = ticketCategoryForReciptDisplayName
                });
            }

            if (!TicketTypes.Any(o => o.TicketType == TicketTypeEnum.Receipt_Normal))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 2,
                    TicketType = TicketTypeEnum.Receipt_Normal,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Receipt_Normal",
                    TicketCategory = ticketCategoryForRecipt,
                    TicketCategoryName = ticketCategoryForReciptDisplayName
                });
            }

            if (!TicketTypes.Any(o => o.TicketType == TicketTypeEnum.Receipt_EType))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 6,
                    TicketType = TicketTypeEnum.Receipt_EType,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_Receipt_EType",
                    TicketCategory = ticketCategoryForRecipt,
                    TicketCategoryName = ticketCategoryForReciptDisplayName
                });
            }

            if (!TicketTypes.Any(o => o.TicketType == TicketTypeEnum.TrainTicket))
            {
                TicketTypes.Add(new TicketTypeModel
                {
                    TemplateId = 3,
                    TicketType = TicketTypeEnum.TrainTicket,
                    DisplayKey = "Key_NavigationBar_STR_TicketType_TrainTicket",
                    TicketCategory = ticketCategoryForRecipt,
                    TicketCategoryName = ticketCategoryForReciptDisplayName
                });
            }
        }
        
        /// <summary>
        /// Turns SDK ID card templates into ticket types: IDCARD becomes IDCard and PCN becomes
        /// Passport, both in the Indentification category; other template kinds are ignored.
        /// </summary>
        private void GetTemplatesFromSDK()
        {
            ObservableCollection<IDCardTypeOptionModel> templates = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();

            foreach (var item in templates)
            {
                if (item.IDCardTypeMode == IDCardTypeEnum.IDCARD)
                {
                    TicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = 1000,
                        TicketType = TicketTypeEnum.IDCard,
                        DisplayKey = "Key_NavigationBar_STR_TicketType_IDCard",
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = TicketGategoryEnum.Indentification,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_IDCard",
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_IDCard"]
                    });
                }
                else if (item.IDCardTypeMode == IDCardTypeEnum.PCN)
                {
                    TicketTypes.Add(new TicketTypeModel
                    {
                        TemplateId = 1001,
                        TicketType = TicketTypeEnum.Passport,
                        DisplayKey = "Key_NavigationBar_STR_TicketType_Passport",
                        TicketCategory = new TicketCategoryModel
                        {
                            TicketGategory = TicketGategoryEnum.Indentification,
                            DisplayKey = "Key_NavigationBar_STR_TicketCategory_IDCard",
                        },
                        TicketCategoryName = LanguageHelper.CurrentPackage["Key_NavigationBar_STR_TicketCategory_IDCard"]
                    });
                }
            }
        }

        /// <summary>
        /// Order matters here. IsCloudRecog must be set before InitializeTicketCategory reads it.
        /// NavigationParameter is set before the toolbar is bound. The ticket category must exist
        /// before InitailizedNameFormat records into TmpNameFormat, which must happen before
        /// SetNameFormatByTicketCategory. Without the text recognition option, cloud recognition is
        /// always on.
        /// </summary>
        private void InitializedModel()
        {
            Navigation = NavigationEnum.STR;
            if (App.SoftwareModel.IsSTRShowTextRecog == 1)
            {
                TextRecogVisible = Visibility.Visible;
                STRParameterModel.IsCloudRecog = LastSettingHelper.ReadValue<bool>("STR_IsCloudRecog");
            }
            else
            {
                STRParameterModel.IsCloudRecog = true;
            }

            InitModel();

            // 获取Model参数
            NavigationParameter = STRParameterModel;
            InitToolBarParameter();

            InitializedCropping();
            InitializeScan();
            InitializeTicketCategory(true);
            InitailizedOutputFormat();
            InitailizedImageSetting();
            InitailizedPrefix();
            InitailizedNameFormat();

            SetNameFormatByTicketCategory();
            InitRegionModels();

            // The worker receives this view model as its argument, and cancellation is enabled so
            // the page worker can call CancelAsync.
            FolderImageProcessThread = new System.ComponentModel.BackgroundWorker();
            FolderImageProcessThread.DoWork += new System.ComponentModel.DoWorkEventHandler(FolderImageProcessThread_DoWork);
            FolderImageProcessThread.WorkerSupportsCancellation = true;
            // Each runs again when a capture was queued while it was finishing.
            FolderImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                if (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing && !FolderImageProcessThread.IsBusy)
                {
                    CaptureButtonIsEnable = false;
                    IsImageProcess = true;
                    FolderImageProcessThread.RunWorkerAsync(this);
                }
            };

            MultipleImageProcessThread = new System.ComponentModel.BackgroundWorker();
            MultipleImageProcessThread.DoWork += new System.ComponentModel.DoWorkEventHandler(MultipleImageProcessThread_DoWork);
            MultipleImageProcessThread.WorkerSupportsCancellation = true;
            // Restarts the page worker when captures were queued after its loop ended.
            MultipleImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                if (multipleProcessPathList.Count > 0 && !MultipleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    MultipleImageProcessThread.RunWorkerAsync(this);
                }
            };

            // At startup, a saved PDF output hides the name format selector whatever the scan
            // mode.
            if (STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF || STRParameterModel.OutputFormat.OutputFormatMode == OutputFormatEnum.PDF_Searchable)
            {
                STRParameterModel.NameFormatVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Builds the region options from the ID card region list and selects the first one; no
        /// saved region is restored.
        /// </summary>
        private void InitRegionModels()
        {
            RegionOptionModels = ContextMenuHelper.GetContextMenuCollection<RegionOptionModel, RegionEnum>(App.SoftwareModel.RegionOptionCollectionForIdCard);
            STRParameterModel.Region = RegionOptionModels.FirstOrDefault();
        }

        /// <summary>
        /// Binds the toolbar to the STR parameters and hides and switches off the sub camera for
        /// this navigation.
        /// </summary>
        private void InitToolBarParameter()
        {
            ToolBarParameter.NavigationParameterModel = STRParameterModel;
            ToolBarParameter.SubCameraVisibility = Visibility.Collapsed;
            ToolBarParameter.IsOpenSubCamera = false;
        }
        #endregion
    }
}
