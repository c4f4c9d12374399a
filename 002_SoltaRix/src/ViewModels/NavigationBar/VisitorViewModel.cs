/*
 * Runs the visitor-registration mode: it builds the bound options and labels, takes a document
 * photo from the main camera and an optional face photo from a second camera, and turns each
 * capture into a row in a monthly Excel workbook with a merged document-and-face image.
 * BeforeCapture prepares the ServiceModel and caches its item keys under the source path.
 * AfterCapture moves that entry to a static wait queue, which a BackgroundWorker drains one
 * capture at a time. For each crop rectangle the worker processes the image, runs the recognizer
 * for the selected card type, appends the row, publishes a UI update and may upload copies.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.SubWindows.CustomMessage;
using HttpService;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using SoltaRix.Models.JsonModel;
using SoltaRix.Models.Navigation;
namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Navigation view model for visitor mode; it overrides the base class's capture hooks
    /// (BeforeCapture, CaptureM, AfterCapture) and fills the option collections and toolbar and
    /// video parameters that the base class exposes.
    /// </summary>
    public class VisitorViewModel : BaseNavigationViewModel
    {
        private bool openFaceEnabled = false;
        /// <summary>
        /// 采集类型是否启用
        /// </summary>
        private bool collectTypeComboboxEnabled = true;
        /// <summary>
        /// 暂停计时是否可见
        /// </summary>
        private bool stopTimingIsVisble = false;
        /// <summary>
        /// 开始计时是否可见
        /// </summary>
        private bool startTimingIsVisble = true;
        /// <summary>
        /// 拍摄按钮是否可见
        /// </summary>
        private  Visibility captureVisible = Visibility.Visible;
        /// <summary>
        /// 计时按钮是否可见
        /// </summary>
        private Visibility timingVisible = Visibility.Collapsed;

        /// <summary>
        /// 脸部裁切文本
        /// </summary>
        private string faceCroppingText;
        public string FaceCrppingText
        {
            get { return faceCroppingText; }
            set { faceCroppingText = value;RaisePropertyChanged(""); }
        }

        /// <summary>
        /// 脸部摄像头文本
        /// </summary>
        private string faceCameraText;
        public string FaceCameraText
        {
            get { return faceCameraText; }
            set { faceCameraText = value; RaisePropertyChanged("FaceCameraText"); }
        }

        /// <summary>
        /// 开启脸部裁切文本
        /// </summary>
        private string isOpenFaceCropText;
        public string IsOpenFaceCropText
        {
            get { return isOpenFaceCropText; }
            set { isOpenFaceCropText = value; RaisePropertyChanged("IsOpenFaceCropText"); }
        }

        /// <summary>
        /// 暂停计时文本
        /// </summary>
        private string stopTimingText;
        public string StopTimingText
        {
            get { return stopTimingText; }
            set { stopTimingText = value; RaisePropertyChanged("StopTimingText"); }
        }

        /// <summary>
        /// 开始计时文本
        /// </summary>
        private string startTimingText;
        public string StartTimingText
        {
            get { return startTimingText; }
            set { startTimingText = value; RaisePropertyChanged("StartTimingText"); }
        }

        /// <summary>
        /// 裁切框名称
        /// </summary>
        private string croppingName;
        public string CroppingName
        {
            get { return croppingName; }
            set { croppingName = value; RaisePropertyChanged("CroppingName"); }
        }

        /// <summary>
        /// 采集类型
        /// </summary>
        private string collectTypeText;
        public string CollectTypeText
        {
            get { return collectTypeText; }
            set { collectTypeText = value; RaisePropertyChanged("CollectTypeText"); }
        }

        /// <summary>
        /// 证件类型名称
        /// </summary>
        private string idcardTypeText;
        public string IdCardTypeText
        {
            get { return idcardTypeText; }
            set { idcardTypeText = value; RaisePropertyChanged("IdCardTypeText"); }
        }

        /// <summary>
        /// 输出选项
        /// </summary>
        private string outPutSettingText;
        public string OutPutSettingText
        {
            get { return outPutSettingText; }
            set { outPutSettingText = value; RaisePropertyChanged("OutPutSettingText"); }
        }

        /// <summary>
        /// 开启Open Check
        /// </summary>
        private string openRecogText;
        public string OpenRecogText
        {
            get { return openRecogText; }
            set { openRecogText = value; RaisePropertyChanged("OpenRecogText"); }
        }
        
        /// <summary>
        /// Text Recognition
        /// </summary>
        private string textRecogText;
        public string TextRecogText
        {
            get { return textRecogText; }
            set { textRecogText = value; RaisePropertyChanged("TextRecogText"); }
        }
        /// <summary>
        /// Language文本
        /// </summary>
        private string languageComboboxText;
        public string LanuageComboboxText
        {
            get { return languageComboboxText; }
            set { languageComboboxText = value; RaisePropertyChanged("LanuageComboboxText"); }
        }

        /// <summary>
        /// 拍摄按钮文本
        /// </summary>
        private string captureBtnText;
        public string CaptureBtnText
        {
            get { return captureBtnText; }
            set { captureBtnText = value; RaisePropertyChanged("CaptureBtnText"); }
        }

        #region Boolean
        public bool OpenFaceEnabled
        {
            get { return openFaceEnabled; }
            set { openFaceEnabled = value; RaisePropertyChanged("OpenFaceEnabled"); }
        }
        public bool CollectTypeComboboxEnabled
        {
            get { return collectTypeComboboxEnabled; }
            set { collectTypeComboboxEnabled = value; RaisePropertyChanged("CollectTypeComboboxEnabled"); }
        }
        public bool StopTimingIsVisble
        {
            get { return stopTimingIsVisble; }
            set { stopTimingIsVisble = value; RaisePropertyChanged("StopTimingIsVisble"); }
        }

        public bool StartTimingIsVisble
        {
            get { return startTimingIsVisble; }
            set { startTimingIsVisble = value; RaisePropertyChanged("StartTimingIsVisble"); }
        }

        public Visibility CaptureVisible
        {
            get { return captureVisible; }
            set { captureVisible = value; RaisePropertyChanged("CaptureVisible"); }
        }

        public Visibility TimingVisible
        {
            get { return timingVisible; }
            set { timingVisible = value; RaisePropertyChanged("TimingVisible"); }
        }
        #endregion

        #region ObservableCollection
        /// <summary>
        /// 采集类型集合
        /// </summary>
        private ObservableCollection<VisitorCollectOptionModel> collectTypes = new ObservableCollection<VisitorCollectOptionModel>();
        public ObservableCollection<VisitorCollectOptionModel> CollectTypes
        {
            get { return collectTypes; }
            set { collectTypes = value; RaisePropertyChanged("CollectTypes"); }
        }

        /// <summary>
        /// 证件类型集合
        /// </summary>
        private ObservableCollection<IDCardTypeOptionModel> iDCardTypes = new ObservableCollection<IDCardTypeOptionModel>();
        public ObservableCollection<IDCardTypeOptionModel> IDCardTypes
        {
            get { return iDCardTypes; }
            set { iDCardTypes = value; RaisePropertyChanged("IDCardTypes"); }
        }

        /// <summary>
        /// 脸部摄像头集合
        /// </summary>
        private ObservableCollection<DeviceModel> faceCameras=new ObservableCollection<DeviceModel>();
        public ObservableCollection<DeviceModel> FaceCameras
        {
            get { return faceCameras; }
            set { faceCameras = value; RaisePropertyChanged("FaceCameras"); }
        }

        /// <summary>
        /// -1 means no face camera is selected. FaceDectChanged, OpenFaceDect, CloseFaceDect,
        /// BeforeCapture and the worker's face crop all test for a value of at least 0 before they
        /// touch the sub device. InitFaceCameras sets it to 0 when it picks the first device.
        /// </summary>
        private int faceCameraIndex = -1;
        public int FaceCameraIndex
        {
            get { return faceCameraIndex; }
            set { faceCameraIndex = value; RaisePropertyChanged("FaceCameraIndex"); }
        }

        /// <summary>
        /// Index into FaceDectTypes. FaceDectChanged treats 0 as no face cropping on the sub device
        /// and any other value as portrait cropping, then copies FaceDectTypes at this index into
        /// VisitorParameter.FaceDectModel.
        /// </summary>
        private int faceDectIndex = -1;
        public int FaceDectIndex
        {
            get { return faceDectIndex; }
            set { faceDectIndex = value; RaisePropertyChanged("FaceDectIndex"); }
        }

        private ObservableCollection<VisitorFaceDectModel> faceDectTypes = new ObservableCollection<VisitorFaceDectModel>();
        public ObservableCollection<VisitorFaceDectModel> FaceDectTypes
        {
            get { return faceDectTypes; }
            set { faceDectTypes = value; RaisePropertyChanged("FaceDectTypes"); }
        }

        #endregion

        #region Model
        /// <summary>
        /// 游客登记参数
        /// </summary>
        private VisitorParameterModel visitorParameter = new VisitorParameterModel();
        /// <summary>
        /// The single settings object for this mode. InitializedAttribute hands this same instance
        /// to the base as NavigationParameter and to the toolbar, so assigning a new one through
        /// this setter after initialization leaves those two references on the previous instance.
        /// </summary>
        public VisitorParameterModel VisitorParameter
        {
            get { return visitorParameter; }
            set { visitorParameter = value; RaisePropertyChanged("VisitorParameter"); }
        }
        #endregion

        #region Button
        public ICommand PhotoCommand { get; set; }
        public ICommand SelectedCroppingChangedCommand { get; set; }
        public ICommand StartTimingCommand { get; set; }
        public ICommand StopTimingCommand { get; set; }
        public ICommand CollectTypeChangedCommand { get; set; }
        public ICommand FaceCameraSelectedChangedCommand { get; set; }
        public ICommand OpenRecogLinkCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand UnloadedCommand { get; set; }
        public ICommand OpenFaceDectCommand { get; set; }
        public ICommand CloseFaceDectCommand { get; set; }
        public ICommand CloudRecogCheckedCommand { get; set; }
        public ICommand CloudRecogUnCheckedCommand { get; set; }
        public ICommand FaceDectChangedCommand { get; set; }
        #endregion

        /// <summary>
        /// 文字识别
        /// </summary>
        private Visibility textRecogVisible=Visibility.Collapsed;
        public Visibility TextRecogVisible
        {
            get { return textRecogVisible; }
            set { textRecogVisible = value;RaisePropertyChanged("TextRecogVisible"); }
        }

        /// <summary>
        /// 拍照按钮状态
        /// </summary>
        private bool captureButtonIsEnable=true;
        /// <summary>
        /// Cleared by CaptureM and by the worker while an item is processed, and set again in
        /// AfterCapture's finally block and in the worker's finally block. CanPhoto combines it
        /// with the base check, so each reset is followed by
        /// CommandManager.InvalidateRequerySuggested to make the photo command re-query.
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return captureButtonIsEnable; }
            set { captureButtonIsEnable = value;RaisePropertyChanged("CaptureButtonIsEnable"); }
        }

        /// <summary>
        /// Guards the one-time part of Loaded: face camera setup, halving of the preview size, and
        /// the initial crop, layout and recognition choices.
        /// </summary>
        private bool IsFirstLoaded=true;

        /// <summary>
        /// 等待处理的原始图像列表
        /// </summary>
        private static List<string> folderWaitProcessPath = new List<string>();

        /// <summary>
        /// Keyed by a capture's SrcPath and holding one item key per crop rectangle. BeforeCapture
        /// adds the entry, and AfterCapture removes it once it has moved to the wait queue. The
        /// field is static, so every instance of this view model shares it.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();

        /// <summary>
        /// Pairs each queued ServiceModel with its item keys. Together with folderWaitProcessPath
        /// it forms the work queue: the list fixes first-in, first-out order by SrcPath and this
        /// dictionary holds the payload. Both are changed only while holding the lock on
        /// folderWaitProcessPath.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> folderWaitProcessImage = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// Processes the queue off the UI thread. It is started from AddToWaitProcess and from its
        /// own RunWorkerCompleted handler, and both paths check IsBusy first, so a running loop is
        /// not started a second time.
        /// </summary>
        BackgroundWorker FolderImageProcessThread;

        /// <summary>
        /// 保存照片的文件夹
        /// </summary>
        private string CurrentWorkFolderPath { get; set; }

        /// <summary>
        /// Local IP address, read on the first Loaded and used as the prefix of upload file names.
        /// Before that it is null, which string concatenation turns into an empty prefix.
        /// </summary>
        string ipName;

        /// <summary>
        /// Sets the mode up in dependency order. The option collections come first so that the
        /// default lookups find their entries. Then the worker is created, then the month folder,
        /// which must exist before GetExcelName builds the workbook path used to load the visitor
        /// archive.
        /// </summary>
        protected override void InitializedAttribute()
        {
           
            Navigation = NavigationEnum.Visitor;

            InitModel();

            InitCollectTypes();

            InitFaceDectTypes();

            InitailizedImageSetting();

            InitializedIdentityFormat();

            InitailizedLanguageOption();

            InitializedCropping();

            InitCCINT();

            // Visitor mode writes an Excel row plus a JPG; BeforeCapture also forces this format
            // onto every ServiceModel it prepares.
            VisitorParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.Excel_JPG;

            //启动批量处理线程
            FolderImageProcessThread = new BackgroundWorker();
            FolderImageProcessThread.DoWork += FolderImageProcessThread_DoWork;
            FolderImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a capture was queued while the worker was finishing.
            FolderImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                if (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing && !FolderImageProcessThread.IsBusy)
                    FolderImageProcessThread.RunWorkerAsync(this);
            };

            // VideoManager comes from the shared locator, so camera calls here act on the same
            // device objects the other screens use.
            VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;

            // Builds a "V_" folder name from the year followed by the month. The month is not
            // zero-padded, so months 1 to 9 add one digit and months 10 to 12 add two.
            string year = "V_" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString();
            // Photos, merged images and the monthly workbook all live under
            // FolderParameter.CurrentFolderPath\Visitors\ plus that name. The path is computed
            // once here, and the name helpers below combine their file names with it.
            CurrentWorkFolderPath = FolderParameter.CurrentFolderPath + "\\Visitors\\" + year + "\\";
            if (!Directory.Exists(CurrentWorkFolderPath))
            {
                Directory.CreateDirectory(CurrentWorkFolderPath);
            }
            //载入访客档案Excel文件用于查询用
            ViewModelLocator.GetInstance().VisitorOptionViewModel.LoadExcelData(GetExcelName());
            // Points the base class and the toolbar at VisitorParameter, so the pipeline and the
            // toolbar read the same settings object this view model edits.
            NavigationParameter = VisitorParameter;
            ToolBarParameter.NavigationParameterModel = NavigationParameter;

            ToolBarParameter.IsOpenLightCrt = false;
            GroupTypes.Add(NavigationGroupType.OfficeModel);        
        }

        /// <summary>
        /// Wires the view commands to their handlers and subscribes to two global events.
        /// Timing-state changes from the video side call StopTiming, so an auto-capture run that
        /// ends elsewhere also resets this screen's buttons.
        /// </summary>
        protected override void InitializedCommand()
        {
            
            PhotoCommand = new DelegateCommand<object>(Captrue, CanPhoto);
            SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(SelectedCroppingChanged);

            CollectTypeChangedCommand = new DelegateCommand<EventCommandParameter>(CollectTypeChanged);

            StartTimingCommand = new DelegateCommand<object>(StartTiming);

            StopTimingCommand = new DelegateCommand<object>(StopTimingClick);

            FaceCameraSelectedChangedCommand = new DelegateCommand<EventCommandParameter>(FaceCameraSelectedChanged);

            OpenRecogLinkCommand = new DelegateCommand<object>(OpenRecogLink);
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);

            UnloadedCommand = new DelegateCommand<EventCommandParameter>(Unloaded);

            CloudRecogCheckedCommand = new DelegateCommand<EventCommandParameter>(CloudRecogChecked);

            CloudRecogUnCheckedCommand = new DelegateCommand<EventCommandParameter>(CloudRecogUnChecked);

            FaceDectChangedCommand = new DelegateCommand<EventCommandParameter>(FaceDectChanged);

            // Device list changes re-run InitFaceCameras, but only while the visitor tab is the
            // selected navigation.
            EventAggregator<ResetUIByDevChangedEventArg>.Instance.Event += ResetUIByDevChangedEvent;

            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) => StopTiming();
            
        }

        /// <summary>
        /// Re-reads every option display name and label from LanguageHelper.CurrentPackage. That
        /// package is a Dictionary, so each key used here must exist in it, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            UpdateOptionDisplayName(CollectTypes);
            UpdateOptionDisplayName(CroppingOptionModels);
            UpdateOptionDisplayName(ImageSettingOptionModels);
            UpdateOptionDisplayName(IDCardTypes);
            UpdateOptionDisplayName(FaceDectTypes);
            CaptureBtnText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
            LanuageComboboxText = LanguageHelper.CurrentPackage["Key_Language"];
            OpenRecogText = LanguageHelper.CurrentPackage["Key_Visitor_OpenRecogText"];
            TextRecogText = LanguageHelper.CurrentPackage["Key_Visitor_TextRecogText"];
            OutPutSettingText = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            IdCardTypeText = LanguageHelper.CurrentPackage["Key_IDType"];
            CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            CollectTypeText = LanguageHelper.CurrentPackage["Key_Visitor_CollectTypeText"];
            StartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            StopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            IsOpenFaceCropText= LanguageHelper.CurrentPackage["Key_Visitor_IsOpenFaceCropText"];
            FaceCrppingText= LanguageHelper.CurrentPackage["Key_Visitor_FaceCroppingText"];
            FaceCameraText = LanguageHelper.CurrentPackage["Key_Visitor_FaceCameraText"];
        }

        /// <summary>
        /// Second half of the hand-off from BeforeCapture: it finds the keys registered under
        /// service.SrcPath and queues them with the ServiceModel for the worker. A path not in the
        /// cache yields a default pair whose Key is null, so the method returns without queuing.
        /// The finally block re-enables the capture button on the UI thread in every case.
        /// </summary>
        public override void AfterCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            try
            {
                KeyValuePair<string, List<string>> dic = folderView_ItemList.FirstOrDefault(o => o.Key == service.SrcPath);
                if (string.IsNullOrEmpty(dic.Key)) return;

                //放到全局变量中等待处理
                AddToWaitProcess(dic.Value, service);

                // Removing the cache entry after queuing keeps folderView_ItemList limited to
                // captures that have not yet reached AfterCapture.
                folderView_ItemList.Remove(dic.Key);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                ApplicationHelper.BeginInvoke(() =>
                {         
                    CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
                
            }
        }

        /// <summary>
        /// Returns false to cancel a capture, and pauses the face camera on each path that does so.
        /// It rejects the capture when UpdateServiceModel fails, when the month workbook is
        /// reported open, or when automatic face detection is on and SetSubCroppingRect leaves
        /// isRemove false. On success it has filled DstPathList, SubCameraSrcPath and the
        /// folderView_ItemList entry that AfterCapture needs.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModelList)
        {
            if (!UpdateServiceModel(ref service))
            {
                VideoManager.PauseSubDevice(true);
                return false;
            }
           
                // The recognizer template is taken from the current ID-type selection now, so a
                // change made after capture does not affect this item's ServiceModel.
                service.IdentityFormat = VisitorParameter.SelectedIDCardType;
                service.OutputInfo.OutputFormat = OutputFormatEnum.Excel_JPG;

                //获取EXCEL文件的信息，
                string excelFile = GetExcelName();

                // The worker appends to this workbook later. When CheckedExcelIsOpen reports it
                // open, the capture stops here, before any frame is taken, and a warning dialog
                // explains why.
                bool result = CheckedExcelIsOpen(this, excelFile);

                if (result)
                {
                    VideoManager.PauseSubDevice(true);
                    ShowDialogHelper.ShowAutoCloseWindow("",LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_InfoDialog_InfoTitle"]);
                    return false;
                }
                

                List<string> folders = new List<string>();

                OutputFormatEnum outputFormatMode = service.OutputInfo.OutputFormat;
                // Crop rectangles must be set before the switch, because the loop below makes one
                // destination path and one item key per rectangle in CroppingModel.ListRect. For
                // example, two rectangles give two outputs and two keys.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(service);
                switch (outputFormatMode)
                {
                    case OutputFormatEnum.Excel_JPG:
                        {
                            foreach (MRectR rect in service.CroppingModel.ListRect)
                            {
                                string dstPath = PathHelper.CreateDstTempleImageFilePath(service.SrcPath);
                                service.DstPathList.Add(dstPath);
                                string key = PathHelper.GetItemKey();
                                folders.Add(key);
                            }

                            // The face capture path is fixed now so that CaptureM can write the
                            // sub-camera frame to it, and the worker can later find, crop, merge
                            // and delete it.
                            service.SubCameraSrcPath = PathHelper.GetFinalFilePath(service, false, false);
                            
                            //添加进缓存
                            folderView_ItemList.Add(service.SrcPath, folders);

                            // A sub-camera crop is set only when a face camera is selected. In
                            // automatic mode SetSubCroppingRect reports back through isRemove, and
                            // the capture is refused with the no-face tip when it stays false.
                            if (FaceCameraIndex >= 0)
                            {
                                bool isRemove = false;
                                IocContainer.Resolve<IServiceModelFactory>().SetSubCroppingRect(service, VisitorParameter.FaceDectModel.FaceDectType == FaceDectEnum.Automatic, ref isRemove);
                                if (VisitorParameter.FaceDectModel.FaceDectType == FaceDectEnum.Automatic&&!isRemove)
                                {
                                    VideoManager.PauseSubDevice(true);
                                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Visitor_NoCropedFaceTip"]);
                                    return false;
                                }
                            }
                        }
                        break;
                }

                return true;
        }

        /// <summary>
        /// Performs the exposure. The button is disabled synchronously on the UI thread before the
        /// main camera fires. When the sub camera is open, its result replaces the main one, so in
        /// that case the returned flag reflects only the face capture.
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModelList)
        {
            ApplicationHelper.Invoke(() =>
            {
                CaptureButtonIsEnable = false;
            });
            bool isOK = VideoManager.CaptureM(serviceModel.SrcPath, VideoManager.MainDeviceScene.CurrentDevice);
            
            if (ToolBarParameter.IsOpenSubCamera)
            {
                isOK = VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
            }
            return isOK;
        }

        /// <summary>
        /// Unpauses the face camera before the shared pipeline runs, so the sub-device frame is
        /// live for CaptureM. Each rejection path in BeforeCapture pauses it again, and so does the
        /// worker once the queue is empty.
        /// </summary>
        private void Captrue(object eventArg)
        {
            VideoManager.PauseSubDevice(false);
            ExcuteAction(Navigation, VisitorParameter, ToolBarParameter, null);
        }

        /// <summary>
        /// Enabled only when no capture or processing step has the button locked and the base
        /// class's own condition also holds.
        /// </summary>
        private bool CanPhoto(object arg)
        {       
            return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
        }

       

        private void ResetUIByDevChangedEvent(object sender, ResetUIByDevChangedEventArg e)
        {
            if (e.IsShowDevice)
            {
                // The selected tab is read from the main window's CommonMainViewModel. A main
                // window without one, or a VideoManager that is not yet set, ends the handler
                // without any change.
                var mainVm = Application.Current.MainWindow.DataContext as CommonMainViewModel;
                if (mainVm == null) return;
                if (VideoManager == null) return;
                if (mainVm.MainViewModel.SelectedNavigation.Navigation == NavigationEnum.Visitor)

                {
                    InitFaceCameras();
                }
            }
        }


        
        


        /// <summary>
        /// Index 0 of FaceDectTypes means no face cropping, and any other index switches the face
        /// camera's preview to portrait cropping. The sub device is touched only when a face camera
        /// is selected, but the chosen model is always stored for BeforeCapture's automatic check.
        /// </summary>
        private void FaceDectChanged(EventCommandParameter parameter)
        {
            if (FaceCameraIndex >= 0)
            {
                if (FaceDectIndex == 0)
                {
                    VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.None);
                }
                else
                {
                    VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.Portrait);
                }
            }          
            VisitorParameter.FaceDectModel = FaceDectTypes[FaceDectIndex];
        }

        private void CloudRecogChecked(EventCommandParameter parameter)
        {
            
        }

        private void CloudRecogUnChecked(EventCommandParameter parameter)
        {
            
        }

        private void CloseFaceDect(EventCommandParameter parameter)
        {
            if(FaceCameraIndex>=0) VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.None);
        }

        private void OpenFaceDect(EventCommandParameter parameter)
        {
            if (FaceCameraIndex >= 0) VideoManager.SetSubDeviceCroppingStyle(CroppingEnum.Portrait);
        }

        private void Unloaded(EventCommandParameter parameter)
        {
            
        }

        /// <summary>
        /// Runs on every view load: it resets zoom and rotation and hides the toolbar items that do
        /// not apply to this mode. The first load also halves the preview size and stores the
        /// halved values as the new old size; for example, an old size of 1280×720 becomes 640×360.
        /// It then applies the crop, layout and recognition defaults.
        /// </summary>
        private void Loaded(EventCommandParameter parameter)
        {
            ViewModelLocator.GetInstance().VideoViewModel.Scale = 0;
            ViewModelLocator.GetInstance().VideoViewModel.Rotate = 0;
            ToolBarParameter.SubCameraVisibility = Visibility.Collapsed;
            ToolBarParameter.LightCtrlVisible = Visibility.Collapsed;
            ToolBarParameter.WatermarkVisibility = Visibility.Collapsed;
            VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
            ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
            //初始化订阅摄像头信息            
            if (IsFirstLoaded)
            {
                IsFirstLoaded = false;
                
                InitFaceCameras();
                VideoParameter.PreviewHeight = VideoParameter.OldPreviewHeight / 2;
                VideoParameter.PreviewWidth = VideoParameter.OldPreviewWidth / 2;
                VideoParameter.OldPreviewWidth = VideoParameter.PreviewWidth;
                VideoParameter.OldPreviewHeight = VideoParameter.PreviewHeight;
                VideoParameter.CalculationAllBorderSize();
                // The crop choice is looked up under the same key that WriteLastsetting saves,
                // then published as ManualCropingChangedEventArgs so that subscribers receive the
                // initial mode.
                VisitorParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(CroppingOptionModels, "Visitor_Crop");
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(this, new ManualCropingChangedEventArgs() { Cropping = VisitorParameter.Cropping.CroppingMode });
                // Manual collection shows the capture button, and any other collect type shows the
                // timing buttons instead. CollectTypeChanged applies the same rule whenever the
                // choice changes.
                if(VisitorParameter.CollectType.VisitorCollectType== VisitorCollectEnum.Manual)
                {
                    TimingVisible = Visibility.Collapsed;
                    CaptureVisible = Visibility.Visible;
                }
                else
                {
                    TimingVisible = Visibility.Visible;
                    CaptureVisible = Visibility.Collapsed;
                }

                ipName = UpdateService.Instance.GetLocalIP();
                // The text-recognition option is shown only when the software model's flag is 1.
                // In that case the cloud-recognition choice is read from the last settings;
                // otherwise it is forced on. The worker still uploads only when that same flag is
                // 1.
                if (App.SoftwareModel.IsVisitorShowTextRecog == 1)
                {
                    TextRecogVisible = Visibility.Visible;
                    VisitorParameter.IsCloudRecog = LastSettingHelper.ReadValue<bool>("Visitor_IsCloudRecog");
                }
                else
                {
                    VisitorParameter.IsCloudRecog = true;
                }

            }
            
       }

        /// <summary>
        /// Shows the cloud-recognition tutorial dialog modally unless it has been dismissed before.
        /// When the dialog's IsNotShowAgain comes back true, the export flag is set, and later
        /// calls skip the dialog.
        /// </summary>
        private void OpenRecogLink(object obj)
        {
            if(!STRExportSvc.Instance.Key_STR_CloudRecogTeach)
            {
                CloudRecogTutorialViewModel cloudRecogTutorialViewModel = new CloudRecogTutorialViewModel();
                CloudRecogTutorialWindow cloudRecogTutorialWindow = new CloudRecogTutorialWindow();
                cloudRecogTutorialWindow.DataContext = cloudRecogTutorialViewModel;
                cloudRecogTutorialWindow.ShowDialog();
                var result = cloudRecogTutorialWindow.IsNotShowAgain;
                if(result==true)
                {
                    STRExportSvc.Instance.Key_STR_CloudRecogTeach = true;
                }
            }
        }

        /// <summary>
        /// 脸部摄像头切换
        /// </summary>
        /// <param name="parameter"></param>
        private void FaceCameraSelectedChanged(EventCommandParameter parameter)
        {
            // Switches the face camera to the device at FaceCameraIndex in the sub-device
            // collection, but only when a sub device is already current. A failed switch shows a
            // modal warning and leaves the selected index as it is.
            if (VideoManager.SubDevice.CurrentDevice != null)
            {               
                if (!VideoManager.SubDevice.SwitchSubCamera(VideoManager.SubDevice.DeviceCollection[FaceCameraIndex]))
                {
                    SubDeviceWaringViewModel viewModel = new SubDeviceWaringViewModel(); ;
                    WarningDialog window = new WarningDialog();
                    window.DataContext = viewModel;
                    window.ShowDialog();
                } 
            }
        }

        /// <summary>
        /// Runs on the UI thread. Both the path list and the dictionary are changed under one lock,
        /// matching the worker's dequeue. Dictionary.Add throws if the same ServiceModel is queued
        /// twice; AfterCapture's catch then logs the exception.
        /// </summary>
        private void AddToWaitProcess(List<string> folders, ServiceModel service)
        {
            ApplicationHelper.Invoke(() =>
            {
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
        /// Only the Auto collect type starts the device timer, after the visitor collect enum is
        /// cast to TimingEnum. Other types still lock the collect-type combo box, flip the buttons
        /// and publish the begin state. Each tick calls AutoCaptureCallBack with the current and
        /// total values.
        /// </summary>
        private void StartTiming(object obj)
        {
            IsTiming = true;
            CollectTypeComboboxEnabled = false;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = IsTiming });
            StartTimingIsVisble = false;
            StopTimingIsVisble = true;
            switch ((TimingEnum)VisitorParameter.CollectType.VisitorCollectType)
            {
                case TimingEnum.Auto:
                    VideoManager.StartAutoCaptureTiming(0, App.SoftwareModel.TimingTickBySecond, AutoCaptureCallBack, false);
                    break;
            }
        }

        /// <summary>
        /// Forwards each timer tick, with its current and total counter values and this view model,
        /// to the ITimingCapture service resolved from the container.
        /// </summary>
        private void AutoCaptureCallBack(int curValue,int totalValue)
        {
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue,totalValue,this);
        }

        private void StopTimingClick(object obj)
        {
            StopTiming();
        }

        /// <summary>
        /// Shared by the stop button and the video timing-state event. It clears IsTiming, stops
        /// the main device's timer, restores the buttons and the combo box, and publishes the
        /// stopped state and a process value of 0. An exception is logged, so a failing stop does
        /// not reach the caller.
        /// </summary>
        private void StopTiming()
        {
            try
            {
                IsTiming = false;
                CollectTypeComboboxEnabled = true;
                DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                StartTimingIsVisble = true;
                StopTimingIsVisble = false;
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = IsTiming });
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg() { ProcessValue = 0 });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Runs after the binding has updated VisitorParameter.CollectType. The new timing type is
        /// republished except when IsHotKey is set.
        /// </summary>
        private void CollectTypeChanged(EventCommandParameter obj)
        {
            if(VisitorParameter.CollectType.VisitorCollectType== VisitorCollectEnum.Manual)
            {
                TimingVisible = Visibility.Collapsed;
                CaptureVisible = Visibility.Visible;
            }
            else
            {
                TimingVisible = Visibility.Visible;
                CaptureVisible = Visibility.Collapsed;
            }
            if(!IsHotKey)
            {
                EventAggregator<TimingChangedEventArg>.Instance.Publish(this, new TimingChangedEventArg() { Timing = (TimingEnum)VisitorParameter.CollectType.VisitorCollectType });
            }
        }

        private void SelectedCroppingChanged(EventCommandParameter obj)
        {
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = VisitorParameter.Cropping.CroppingMode });
        }
        
        private void UpdateDataGrid(Dictionary<string, string> collection, IDCardTypeEnum type)
        {
            EventAggregator<UpdateVisitorInfoEventArg>.Instance.Publish(this, new UpdateVisitorInfoEventArg() { Collection = collection, IDCardType = type });
        }

        /// <summary>
        /// Builds the row written to the workbook: the current date, the time as 24-hour HH:mm:ss,
        /// a Name taken from the first of two known name keys found in the recognizer output (empty
        /// if neither is present), and Notes joining every non-empty value with "  |  ". For
        /// example, values "Alice" then "Acme" give "Alice  |  Acme". The Name value also appears
        /// inside Notes.
        /// </summary>
        private Dictionary<string, string> CreateExcelData(Dictionary<string, string> collection)
        {
            var excelData = new Dictionary<string, string>();
            excelData["Date"] = DateTime.Now.ToShortDateString();
            excelData["Time"] = DateTime.Now.ToString("HH:mm:ss");
            if (collection.ContainsKey("姓名"))
            {
                excelData["Name"] = collection["姓名"];
            }
            else if(collection.ContainsKey("name"))
            {
                excelData["Name"] = collection["name"];
            }
            else
            {
                excelData["Name"] = "";
            }
            var notes = "";
            int i = 0;
            foreach (var item in collection)
            {
               
                if (!String.IsNullOrEmpty(item.Value.ToString()))
                {
                    if(i< collection.Count - 1)
                        notes = notes +item.Value+ "  |  ";
                    else
                        notes += item.Value;
                }
                i++;
            }         
            excelData["Notes"] = notes;
            return excelData;
        }

        /// <summary>
        /// Upload names are the IP, then yyyyMMdd, then hour, minute and second without padding,
        /// then milliseconds. For example, 9:05:03.042 gives "953_42" before the "_Notes" suffix
        /// and the extension.
        /// </summary>
        private string GetUploadNotesFileName(string extension)
        {
            string fileName = ipName + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" +
                              DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + "_" + DateTime.Now.Millisecond.ToString() + "_Notes" + extension;
            return Path.Combine(CurrentWorkFolderPath,fileName);
        }

        /// <summary>
        /// 获取上传文件名
        /// </summary>
        /// <returns></returns>
        private string GetUploadImageName()
        {
            // Same naming pattern as the notes file, ending in .jpg, in the same work folder.
            string fileName = ipName + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" +
                              DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + "_" + DateTime.Now.Millisecond.ToString()+".jpg";
            return Path.Combine(CurrentWorkFolderPath,fileName);
        }

        /// <summary>
        /// Merged-image name with second resolution, built from unpadded hour, minute and second;
        /// 9:05:03 gives "953.jpg" at the end. The worker passes it to
        /// PathHelper.CreateNewNameIsExistSameFileName before use.
        /// </summary>
        private string GetImageName()
        {
            string fileName = "V_"+ DateTime.Now.ToString("yyyyMMdd") + "_" +
                              DateTime.Now.Hour.ToString() + DateTime.Now.Minute.ToString() + DateTime.Now.Second.ToString() + ".jpg";
            return Path.Combine(CurrentWorkFolderPath, fileName);
        }

        /// <summary>
        /// One .xls workbook per calendar month inside CurrentWorkFolderPath. It is used by the
        /// open check in BeforeCapture, by the archive load at startup and for each appended row.
        /// </summary>
        private string GetExcelName()
        {
            //根据年月保存Excel文件
            string fileName = "Visitors_" + DateTime.Now.ToString("yyyyMM") + ".xls";
            return Path.Combine(CurrentWorkFolderPath,fileName);
        }

        /// <summary>
        /// Static map from the card service's lower-case field names to display labels. InitCCINT
        /// fills it only when a card service URL is configured.
        /// </summary>
        static Dictionary<string, string> CCINTCardImgInfoKeys = new Dictionary<string, string>();

        /// <summary>
        /// Sends the image bytes with the configured app key and secret to the card URL and parses
        /// the JSON reply. Only code 200 with a non-null result and item list yields fields, stored
        /// under lower-cased keys; any other code logs the service message. Every failure,
        /// exceptions included, returns the dictionary as filled so far.
        /// </summary>
        private Dictionary<string, string> GetBusCardInfoByCCINT(string imgPath)
        {
            var CardInfo = new Dictionary<string, string>();
            try
            {
                FileStream fs = new FileStream(imgPath, FileMode.Open);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();

                string url = App.SoftwareModel.CCINTBusinessCardUrl;
                string appKey = App.SoftwareModel.CCINTAPPKey;
                string appSecret = App.SoftwareModel.CCINTAPPSecret;

                string resultMsg = UpdateService.Instance.WebClientPostData(url, appKey, appSecret, bytes);
                CCINTCardResp cardMsg = JsonConvert.DeserializeObject<CCINTCardResp>(resultMsg);
                if (cardMsg != null)
                {
                    if (cardMsg.code == 200)
                    {
                        if (cardMsg.result != null && cardMsg.result.item_list != null)
                        {
                            var list = cardMsg.result.item_list;
                            for (int i = 0; i < list.Count; i++)
                            {
                                CardInfo[list[i].key.ToLower()] = list[i].value;
                            }
                        }
                    }
                    else
                    {
                        LogHelper.LogInfo("get busniss card info by CCINT failed:" + cardMsg.message);
                    }
                }
                return CardInfo;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
                return CardInfo;
            }

           
        }
        /// <summary>
        /// Assigning through the indexer means that repeated calls overwrite the entries instead of
        /// throwing on duplicate keys.
        /// </summary>
        private void InitCCINT()
        {
            if(!string.IsNullOrEmpty(App.SoftwareModel.CCINTBusinessCardUrl))
            {
                CCINTCardImgInfoKeys["worktel"] = "座机号码";
                CCINTCardImgInfoKeys["department"] = "部门";
                CCINTCardImgInfoKeys["web"] = "网址";
                CCINTCardImgInfoKeys["sns"] = "社交";
                CCINTCardImgInfoKeys["im"] = "微信、QQ";
                CCINTCardImgInfoKeys["address"] = "地址";
                CCINTCardImgInfoKeys["fax"] = "传真";
                CCINTCardImgInfoKeys["company"] = "公司名";
                CCINTCardImgInfoKeys["postcode"] = "邮编";
                CCINTCardImgInfoKeys["title"] = "职位";
                CCINTCardImgInfoKeys["name"] = "姓名";
                CCINTCardImgInfoKeys["mobile"] = "手机";
                CCINTCardImgInfoKeys["email"] = "邮箱地址";
                CCINTCardImgInfoKeys["other_name"] = "其它";
            } 
        }

        /// <summary>
        /// Joins with "  |  " between entries and nothing after the last one. For example,
        /// ["A","B","C"] gives "A  |  B  |  C", and a null or empty list gives "".
        /// </summary>
        private string BarcodesToString(List<string> barcodes)
        {
            string result = "";
            if (barcodes == null) return result;
            for (int i = 0; i < barcodes.Count; i++)
            {
                if (barcodes.Count > i + 1)
                {
                    result = result + barcodes[i] + "  |  ";
                }
                else
                {
                    result +=barcodes[i];
                }
            }
            return result;
        }

        /// <summary>
        /// Drains the queue oldest-first until it is empty or the application is closing. Each pass
        /// disables the capture and option buttons, takes the head entry under the lock, processes
        /// every crop rectangle and deletes the temporary face files. In finally it drops the
        /// dictionary entry, hands off and disposes the ServiceModel, and re-enables the buttons.
        /// An exception in one item is logged, and the loop goes on with the next.
        /// </summary>
        private void FolderImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (folderWaitProcessPath.Count > 0 && !CommoMainViewModelService.SoftClosing)
            {
                ApplicationHelper.Invoke(() =>
                {
                    CaptureButtonIsEnable = false;
                    ViewModelLocator.GetInstance().VisitorOptionViewModel.IsToolBtnEnable = false;
                });
                IsImageProcess = true;                
                KeyValuePair<ServiceModel, List<string>> service;
                service = new KeyValuePair<ServiceModel, List<string>>();
               
                lock (folderWaitProcessPath) {
                    // The head path selects its ServiceModel. Removing the path under the same
                    // lock keeps the list and the dictionary consistent with AddToWaitProcess.
                    service = folderWaitProcessImage.First<KeyValuePair<ServiceModel, List<string>>>(x => x.Key.SrcPath == folderWaitProcessPath[0]);
                    if (folderWaitProcessPath.Count > 0) folderWaitProcessPath.RemoveAt(0);
                }

                ServiceModel serviceModel = service.Key;
                List<string> folders = service.Value;

                try
                {
                    string tempSubCrop = "";
                    // Loads the full-size capture into native memory as serviceModel.Src, which
                    // pre-processing and the per-rectangle processing read.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    // The last argument turns on manual cropping when the crop mode is
                    // self-defined or the toolbar's manual cropping is on.
                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel, 1920, 1080, VisitorParameter.Cropping.CroppingMode == CroppingEnum.SelfDefined || ToolBarParameter.IsManualCropping);
                    Dictionary<string, string> testData = new Dictionary<string, string>();
                    for (int i = 0; i < serviceModel.DstPathList.Count; i++)
                    {
                        // For each rectangle i, this processes crop i into DstList[i] and writes
                        // it to DstPathList[i]. Recognition and the workbook row follow only when
                        // CheckIdentify accepts the output info.
                        IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i, 0);
                        IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(serviceModel.DstList[i], serviceModel.DstPathList[i], serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                        if (IdCardNavigationViewModelService.CheckIdentify(serviceModel.OutputInfo))
                        {
                            string excleName = GetExcelName();
                            // The card type decides the recognizer: ANOTHER runs OCR into Notes,
                            // CARD calls the business-card service, the two barcode types read
                            // codes into Notes, and every other type uses the ID-card template at
                            // IDCardIndex.
                            if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.ANOTHER)
                            {
                                testData["Notes"] = GetRecogText(serviceModel.DstPathList[i]);
                            }
                            else if(VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.CARD)
                            {
                                testData=GetBusCardInfoByCCINT(serviceModel.DstPathList[i]);
                            }
                            else if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.D1Barcode)
                            {
                                // The two barcode branches differ only in the second argument
                                // passed to CodeRecognize; an empty or null result leaves Notes
                                // unset.
                                List<string> barcodes = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(serviceModel.DstList[i], 0, 0);
                                if (barcodes!=null && barcodes.Count>0) testData["Notes"] = BarcodesToString(barcodes);
                            }
                            else if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.D2Barcode)
                            {
                                List<string> barcodes = ViewModelLocator.GetInstance().IBarCodeRecognize.CodeRecognize(serviceModel.DstList[i], 1, 0);
                                if (barcodes != null && barcodes.Count > 0) testData["Notes"] = BarcodesToString(barcodes);
                            }
                            else
                            {
                                testData = ViewModelLocator.GetInstance().IIDCardRecogniseService.Recognise(serviceModel.IdentityFormat.IDCardIndex, serviceModel.DstPathList[i]);
                            }
                                
                            // Creates an empty workbook on the first capture of a month, so
                            // AppendData has a file to write into.
                            if (!File.Exists(excleName))
                            {
                                //创建EXCEL文件
                                IDCardRecogniseService.CreateExcel(excleName, new Dictionary<string, string>());
                            }
                            
                            // When IsCollectionInvalid returns false, a warning shows and this
                            // rectangle is skipped: no merged image, row or upload is produced for
                            // it.
                            if (!IdCardNavigationViewModelService.IsCollectionInvalid(testData))
                            {
                                ShowDialogHelper.ShowWarnMessage();
                                continue;
                            }
                            
                            //先生成拼接图片，然后把拼接图片上传
                            string mergePath = GetImageName();

                            //创建一个实际的新路径名称
                            mergePath = PathHelper.CreateNewNameIsExistSameFileName(mergePath);
                            // Without a face capture file there is no merge, and the row is
                            // appended with a merged-image path that was never written.
                            if (!string.IsNullOrEmpty(serviceModel.SubCameraSrcPath) && File.Exists(serviceModel.SubCameraSrcPath))
                            {
                                // sPath is the face capture path. The face crop overwrites that
                                // file in place, so the later scaling and merge see only the
                                // cropped face.
                                string sPath = serviceModel.SubCameraSrcPath;
                                //进行切割人脸部份
                                if (FaceCameraIndex >= 0)
                                {
                                    var srcR= CmImageHelper.mcvLoadImage(serviceModel.SubCameraSrcPath, 0, 0);
                                    // The face crop uses the sub crop rectangle set in
                                    // BeforeCapture. Only the first cropped image is saved, but
                                    // every returned native image with a non-zero pointer is
                                    // released.
                                    if(srcR!= IntPtr.Zero)
                                    {
                                        List<ImageIntPtrInfoModel> imageList = ImageProcessHelper.Cropping(serviceModel.SubCroppingModel, srcR,false,false,null, CroppingEnum.Portrait);
                                        if (imageList != null && imageList.Count > 0)
                                        {
                                            ImageProcessHelper.SaveImage(sPath, imageList.FirstOrDefault().Image, 96, 96, 100);
                                            foreach (ImageIntPtrInfoModel item in imageList)
                                            {
                                                if (item.Image != IntPtr.Zero)
                                                {
                                                    CmImageHelper.mcvReleaseImage(item.Image);
                                                }
                                            }
                                        }
                                    }                                   
                                }
                                // The face image is rescaled to the document image's height and
                                // placed to its right in one merged file. tempSubCrop keeps the
                                // scaled copy's path so it can be deleted after the loop.
                                tempSubCrop = ScaleSubImage(serviceModel.DstPathList[i], sPath);
                                ImageProcessHelper.ToolBar_Merge(serviceModel.DstPathList[i], tempSubCrop, mergePath, MergeModeEnum.DoubleHorizontal);
                            }
                            //进行数据添加和保存操作

                            Dictionary<string, string> saveData = CreateExcelData(testData);

                            // Appends saveData as a new row in the month workbook, linked to the
                            // merged image path.
                            ViewModelLocator.GetInstance().IIDCardRecogniseService.AppendData(excleName, mergePath, serviceModel.OutputInfo.OutputFormat, saveData, true);

                            //更新UI                            
                            EventAggregator<UpdateVisitorInfoEventArg>.Instance.Publish(this, new UpdateVisitorInfoEventArg() { Collection = saveData, IDCardType = VisitorParameter.SelectedIDCardType.IDCardTypeMode, MerageImagePath = mergePath });
                            
                            // Upload copies are made only when cloud recognition is on and the
                            // text-recognition flag is 1. The merged image and the whole workbook
                            // are copied under IP-based names, so the originals stay in place
                            // while UploadFile sends the copies and then deletes them.
                            if (VisitorParameter.IsCloudRecog && App.SoftwareModel.IsVisitorShowTextRecog == 1)
                            {
                                //上传文件功能
                                string imageName = GetUploadImageName();
                                string notesFile = GetUploadNotesFileName(".xls");
                                File.Copy(mergePath, imageName);
                                File.Copy(excleName, notesFile);
                                List<string> fileNames = new List<string>();
                                fileNames.Add(imageName);
                                fileNames.Add(notesFile);
                                UploadFile(fileNames);
                            }
                        }
                    }
                    // Removes the face capture once all rectangles are handled; the source image
                    // itself is passed to SaveImageHelper in the finally block.
                    if (File.Exists(serviceModel.SubCameraSrcPath))
                    {
                        File.Delete(serviceModel.SubCameraSrcPath);
                    }

                    if(!string.IsNullOrEmpty(tempSubCrop)&&File.Exists(tempSubCrop))
                    {
                        File.Delete(tempSubCrop);
                    }
                }
                
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    lock (folderWaitProcessPath)
                    {
                        folderWaitProcessImage.Remove(serviceModel);
                    }
                    // Save hand-off, disposal and memory clearing run on a pool task, so the loop
                    // can start the next queued item at once.
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();
                    });
                    // Re-enables the buttons on the UI thread and forces command re-query, so
                    // PhotoCommand's CanPhoto sees the cleared flag.
                    ApplicationHelper.Invoke(() =>
                    {
                         CaptureButtonIsEnable = true;
                        ViewModelLocator.GetInstance().VisitorOptionViewModel.IsToolBtnEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }
            // After the queue empties or closing starts, this clears IsImageProcess and requests
            // cancellation, although the loop has already ended. It also pauses the face camera
            // until Captrue unpauses it for the next capture.
            IsImageProcess = false;
            FolderImageProcessThread.CancelAsync();
            VideoManager.PauseSubDevice(true);
        }

    

        /// <summary>
        /// Scales the face image to the document image's height while keeping its aspect ratio. The
        /// result is drawn on a white 24-bit canvas and saved as a new GUID-named JPEG next to
        /// sPath. For example, a document of 1200×800 and a face of 300×400 give 800 high and
        /// 300·800/400 = 600 wide. If the output file is missing after saving, sPath is returned.
        /// </summary>
        private string ScaleSubImage(string mPath,string sPath)
        {
            System.Drawing.Image mImage = System.Drawing.Image.FromFile(mPath, false);
            double mWidth = mImage.Width;
            double mHeight = mImage.Height;
            mImage.Dispose();

            System.Drawing.Image sImage = System.Drawing.Image.FromFile(sPath, false);
            double sWidth = sImage.Width;
            double sHeight = sImage.Height;

            int cHeight = (int)mHeight;
            int cWidth = (int)(sWidth * mHeight / sHeight);
            string outPath = Path.GetDirectoryName(sPath)+"\\"+Guid.NewGuid().ToString()+ ".jpg";
            System.Drawing.Image bitmap = new System.Drawing.Bitmap(cWidth, cHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);
            System.Drawing.Rectangle from = new System.Drawing.Rectangle(0, 0, sImage.Width, sImage.Height);
            System.Drawing.Rectangle to = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
            g.Clear(System.Drawing.Color.White);
            g.DrawImage(sImage, to, from, System.Drawing.GraphicsUnit.Pixel);
            bitmap.Save(outPath, System.Drawing.Imaging.ImageFormat.Jpeg);
            g.Dispose();
            sImage.Dispose();
            bitmap.Dispose();
            return File.Exists(outPath)? outPath : sPath;
        }

        /// <summary>
        /// Shows a progress window asynchronously, runs OCR on srcPath into a GUID-named text file
        /// using the selected language's display name, reads that file as UTF-8 and closes the
        /// window. It returns an empty string when ProcessOCR reports failure.
        /// </summary>
        private string GetRecogText(string srcPath)
        {
            IProcessWindowFactory processWindowFactory = null;
            Window processWindow = null;
            Dictionary<string, string> dic = LanguageHelper.CurrentPackage;
            processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();

            Application.Current.Dispatcher.BeginInvoke((Action)(() =>
            {
                processWindow = processWindowFactory.CreateOnlyProcessWindow(dic["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, true);
                processWindow.Show();
            }));
            string text = "";
            string directoryName = Path.GetDirectoryName(srcPath);
            string txfPath = directoryName + Guid.NewGuid().ToString() + ".txt";
            bool result = CmOCRProcessHelper.ProcessOCR(new List<string> { srcPath }, txfPath, VisitorParameter.SelectLanguageOption.DisplayName);
            if (result)
            {
                text = File.ReadAllText(txfPath, System.Text.Encoding.UTF8);
            }
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                processWindow.Close();
            }));
            return text;
        }

        /// <summary>
        /// 文件上传功能
        /// </summary>
        private void UploadFile(List<string> fileNames)
        {
            // Returns at once when no upload URL is configured. Otherwise a pool task checks the
            // connection, shows a warning and stops if it is offline, and uploads each file in
            // order with the software name. The continuation runs whether or not the upload
            // happened, and deletes every listed file that exists, on the UI thread.
            if (string.IsNullOrEmpty(App.SoftwareModel.VisitorUploadFileUrl)) return;
            Task.Factory.StartNew(() =>
            {
                if (!UpdateService.Instance.CheckInternetConnection())
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_STRExportTip_NetUnConnect"]);
                    }));
                    return;
                }

                string softName = App.SoftwareModel.Soft_Name;

                
                foreach (string fileName in fileNames)
                {
                    UpdateService.Instance.UpLoadFile(App.SoftwareModel.VisitorUploadFileUrl, softName, fileName);
                }
                
            }).ContinueWith(r => {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    foreach (string fileName in fileNames)
                    {
                        if (File.Exists(fileName))
                            File.Delete(fileName);
                    }
                }));
            });
        }

        private void InitFaceDectTypes()
        {
            // Options come from the software model's face-cropping collection. The first entry is
            // the default, and FaceDectChanged treats index 0 as no cropping.
            FaceDectTypes = ContextMenuHelper.GetContextMenuCollection<VisitorFaceDectModel, FaceDectEnum>(App.SoftwareModel.FaceCroppingCollection);
            VisitorParameter.FaceDectModel = FaceDectTypes[0];
        }

        private void InitCollectTypes()
        {
            // The default collect type is looked up under "Visitor_Timing", the key
            // WriteLastsetting saves it under.
            CollectTypes = ContextMenuHelper.GetContextMenuCollection<VisitorCollectOptionModel, VisitorCollectEnum>(App.SoftwareModel.CollectOptionForVisitor);
            VisitorParameter.CollectType = NavigationHelper.GetVisitorCollectByKey(CollectTypes, "Visitor_Timing");
        }

        private void InitializedCropping()
        {
            // Only fills the crop choices; Loaded selects the default under "Visitor_Crop" on
            // first load.
            CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCllectionForVisitor);
        }

        private void InitailizedImageSetting()
        {
            ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForVisitor);
            // The default image setting is found under "Visitor_Effect", the key WriteLastsetting
            // saves it under.
            VisitorParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(ImageSettingOptionModels, "Visitor_Effect");
        }

        private void InitializedIdentityFormat()
        {
            // ID-card templates come from the recognition service. The ANOTHER (OCR) type is
            // appended before the saved choice under "Visitor_IDCardType" is looked up, so a saved
            // OCR choice can be matched.
            IDCardTypes = ViewModelLocator.GetInstance().IIDCardRecogniseService.GetIDCardTemplates();
            AddAnotherCardType();
            VisitorParameter.SelectedIDCardType = NavigationHelper.GetIDCardTypeOptionByKey(IDCardTypes, "Visitor_IDCardType");
        }

        private void RemoveAnotherCardType()
        {
            // If the current selection is CARD or ANOTHER, it first moves to the list's first
            // entry, and then those two entries are removed from the list.
            if (VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.CARD || VisitorParameter.SelectedIDCardType.IDCardTypeMode == IDCardTypeEnum.ANOTHER)
            {
                VisitorParameter.SelectedIDCardType = IDCardTypes.FirstOrDefault();
            }
            if (IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.CARD))
            {
                IDCardTypeOptionModel cardType = IDCardTypes.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.CARD);
                IDCardTypes.Remove(cardType);
            }
            if (IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.ANOTHER))
            {
                IDCardTypeOptionModel anotherType = IDCardTypes.FirstOrDefault(o => o.IDCardTypeMode == IDCardTypeEnum.ANOTHER);
                IDCardTypes.Remove(anotherType);
            }
        }

        private void AddBarcodeType()
        {
            // Each barcode type is added only if it is missing, and display names are refreshed
            // afterwards for the current language.
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.D1Barcode))
                IDCardTypes.Add(new IDCardTypeOptionModel() { IDCardTypeMode = IDCardTypeEnum.D1Barcode, DisplayKey = "Key_Navigation_D1Barcode", IDCardName = "D1Barcode", IDCardIndex = IDCardTypes.Count - 1 });
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.D2Barcode))
                IDCardTypes.Add(new IDCardTypeOptionModel() { IDCardTypeMode = IDCardTypeEnum.D2Barcode, DisplayKey = "Key_Navigation_D2Barcode", IDCardName = "D2Barcode", IDCardIndex = IDCardTypes.Count - 1 });
            UpdateOptionDisplayName(IDCardTypes);
        }

        private void AddAnotherCardType()
        {
            // ANOTHER is added only if missing, so repeated calls keep one entry; display names
            // are refreshed afterwards.
            if (!IDCardTypes.Any(o => o.IDCardTypeMode == IDCardTypeEnum.ANOTHER))
                IDCardTypes.Add(new IDCardTypeOptionModel() { IDCardTypeMode = IDCardTypeEnum.ANOTHER, DisplayKey = "Key_Navigation_AnotherCard", IDCardName = "NotherCard", IDCardIndex = IDCardTypes.Count - 1 });
            UpdateOptionDisplayName(IDCardTypes);
        }

        /// <summary>
        /// 初始化脸部摄像头
        /// </summary>
        public void InitFaceCameras()
        {
            // Binds the sub-device list directly. With devices present, a missing saved face
            // camera selects the first device and opens it, a saved camera other than the first is
            // replaced by the first without opening, and a saved first camera is simply reopened.
            // With no devices, the no-sub-camera tip is shown.
            FaceCameras = VideoManager.SubDevice.DeviceCollection;
            if (FaceCameras != null && FaceCameras.Count > 0)
            {
                DeviceModel firstCamera = VideoManager.SubDevice.DeviceCollection.FirstOrDefault();
                if (VisitorParameter.FaceCamera == null)
                {
                    VisitorParameter.FaceCamera = firstCamera;
                    FaceCameraIndex = 0;
                    OpenFaceCamera();
                }
                else if (VisitorParameter.FaceCamera != null && !VisitorParameter.FaceCamera.Equals(firstCamera))
                {
                    VisitorParameter.FaceCamera = firstCamera;
                    FaceCameraIndex = 0;
                }
                else
                {
                    OpenFaceCamera();
                }
            }
            else
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Visitor_NoSubCameraTip"]);
            }
        }

        private void OpenFaceCamera()
        {
            // Opens the sub camera through the toolbar flags rather than directly. If a sub camera
            // exists and its video is not showing, a pool task waits 800 ms, then sets
            // IsOpenSubCamera on the UI thread with light control off.
            if (VideoManager.IsHaveSubCamera)
            {
                if (!VideoManager.SubDevice.IsVideoShow)
                {
                    Task.Factory.StartNew(() =>
                    {
                        Thread.Sleep(800);
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            ToolBarParameter.IsOpenSubCamera = true;
                            ToolBarParameter.IsOpenLightCrt = false;
                        }));
                    });
                }
            }
        }

        private void InitailizedLanguageOption()
        {
            // Fills the language choices from the OCR engine's list. An error while adding entries
            // is logged and leaves the list partly filled. The saved value under
            // "Visitor_Language" is a display name, which is also what GetRecogText passes to the
            // OCR call.
            LanguageOptionModels = new ObservableCollection<LanguageOptionModel>();
            List<IRISRecoginizeLanguageModel> languages = new List<IRISRecoginizeLanguageModel>();
            CmOCRProcessHelper.GetLanguage(out languages);
            try
            {
                foreach (IRISRecoginizeLanguageModel language in languages)
                {
                    LanguageOptionModels.Add(new LanguageOptionModel() { LanguageKey = language.Key, DisplayName = language.Name });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            string lastLanguage = LastSettingHelper.ReadValue<string>("Visitor_Language");
            VisitorParameter.SelectLanguageOption = NavigationHelper.GetLanguageOptionByKey(LanguageOptionModels, lastLanguage);
        }

        /// <summary>
        /// 保存最后设置
        /// </summary>
        public void WriteLastsetting()
        {
            // The crop, effect, cloud-recognition, language, timing and ID-card keys written here
            // are the ones read back at startup and on first load, so renaming any of them here
            // requires the same change at its lookup.
            LastSettingHelper.WriteValue("Visitor_Path", FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("Visitor_Crop", VisitorParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Visitor_Effect", VisitorParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Visitor_IsCloudRecog", VisitorParameter.IsCloudRecog);
            LastSettingHelper.WriteValue("Visitor_FaceDectType", VisitorParameter.FaceDectModel.FaceDectType);
            LastSettingHelper.WriteValue("Visitor_Language", VisitorParameter.SelectLanguageOption.DisplayName);
            LastSettingHelper.WriteValue("Visitor_Timing", VisitorParameter.CollectType.VisitorCollectType);
            LastSettingHelper.WriteValue("Visitor_IDCardType", VisitorParameter.SelectedIDCardType.IDCardTypeMode);
        }

    }
}
