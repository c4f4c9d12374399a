/*
 * Drives a navigation-bar view model that offers hot-key entries, export and an automatic AI
 * capture loop on the main device. Hot-key clicks, capture and export go to
 * HotKeyNavigationViewModelService, while the AI loop runs here. AICapture disables the hot keys
 * and starts device timing with AutoCaptureCallBack: on the tick before the last, DoBeforeCapture
 * saves a frame and crop rectangles, and on the last tick, DoCapture processes them. DoCapture
 * checks exposure, drops frames matching the previous one, classifies the image, picks the
 * Document navigation and scan mode, fills its parameters by image type and executes it on the UI
 * thread. alreadySrcPath and the native previousCaptureImage handle carry state between ticks; the
 * handle is guarded by previousCaptureImageLock and freed by CancelAICapture.
 */
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    public class HotKeyNavigationViewModel : BaseNavigationViewModel, IScanCapture, IExport
    {
        public const string KeySetName = "Key_HeaderBar_Setting";

        private Visibility hotKeyVisible = Visibility.Visible;

        private Visibility photoVisible = Visibility.Hidden;

        private Visibility docVisible = Visibility.Hidden;

        /// <summary>
        /// Holds the two navigation view models built in InitializedAttribute for the AI loop;
        /// AutoCaptureCallBack and DoCapture look up the Document entry here by its Navigation
        /// value.
        /// </summary>
        private List<BaseNavigationViewModel> aiCaptureSupport;


        /// <summary>
        /// 是否AI拍照
        /// </summary>
        private bool isAICapturing = false;


        /// <summary>
        /// AI调用按钮控制
        /// </summary>
        private Visibility aiCaptrueVisibility;

        private bool isOpenSameDetect;

        private bool isTurnOnDuplicateDetect = false;

        private bool isOpenAutoRotate;
        private bool isTurnOnExposureDetect;

        private bool isOpenBoundryDetect;

        private string stopText;
        private string captureButton;
        private string aiCaptureButtonText;


        private string documentExportText;
        private HotKeyModel currentHotKeyModel;
        public List<HotKeyModel> AllHotKeyModels { get; } = new List<HotKeyModel>();
        public ICommand MouseClickCommand { get; set; }

        public ICommand CaptureCommand { get; set; }

        public Visibility PhotoVisible
        {
            get { return photoVisible; }
            set
            {
                photoVisible = value;
                this.RaisePropertyChanged("PhotoVisible");
            }
        }

        public Visibility DocVisible
        {
            get { return docVisible; }
            set
            {
                docVisible = value;
                this.RaisePropertyChanged("DocVisible");
            }
        }

        public ICommand ExportCommand { get; set; }

        public  ICommand AICaptureCommnad { get; set; }

        public ICommand CancelAICaptureCommand { get; set; }

        public Visibility HotKeyVisible
        {
            get { return hotKeyVisible; }
            set
            {
                hotKeyVisible = value;
                this.RaisePropertyChanged("HotKeyVisible");
            }
        }

        public List<BaseNavigationViewModel> AiCaptureSupport
        {
            get { return aiCaptureSupport; }
            set
            {
                aiCaptureSupport = value;
                this.RaisePropertyChanged("AiCaptureSupport");
            }
        }

        /// <summary>
        /// 是否AI拍照
        /// </summary>
        public bool IsAICapturing
        {
            get { return isAICapturing; }
            set
            {
                isAICapturing = value;
                this.RaisePropertyChanged("IsAICapturing");
            }
        }

        /// <summary>
        /// AI调用按钮控制
        /// </summary>
        public Visibility AiCaptrueVisibility
        {
            get { return aiCaptrueVisibility; }
            set
            {
                // Returns early when the value is unchanged, so repeated calls from
                // SetAiCaptrueVisibility on device changes raise no extra notification; the other
                // setters in this class always notify.
                if (aiCaptrueVisibility == value)
                    return;

                aiCaptrueVisibility = value;
                this.RaisePropertyChanged("AiCaptrueVisibility");
            }
        }

        /// <summary>
        /// 是否嗎开检测图片完美度
        /// </summary>
        public bool IsOpenSameDetect
        {
            get { return isOpenSameDetect; }
            set
            {
                isOpenSameDetect = value;
                this.RaisePropertyChanged("IsOpenSameDetect");
            }
        }

        /// <summary>
        /// 是否开启连续图片检测
        /// </summary>
        public bool IsTurnOnDuplicateDetect
        {
            get { return isTurnOnDuplicateDetect; }
            set
            {
                isTurnOnDuplicateDetect = value;
                this.RaisePropertyChanged("IsTurnOnDuplicateDetect");
            }
        }

        /// <summary>
        /// 是否自动旋转
        /// </summary>
        public bool IsOpenAutoRoatate
        {
            get { return isOpenAutoRotate; }
            set
            {
                isOpenAutoRotate = value;
                this.RaisePropertyChanged("IsOpenAutoRoatate");
            }
        }

        /// <summary>
        /// IsTurnOnExposureDetect 检测曝光
        /// </summary>
        public bool IsTurnOnExposureDetect
        {
            get { return isTurnOnExposureDetect; }
            set
            {
                isTurnOnExposureDetect = value;
                this.RaisePropertyChanged("IsTurnOnExposureDetect");
            }
        }

        /// <summary>
        /// IsOpenBoundryDetect 检测边界
        /// </summary>
        public bool IsOpenBoundryDetect
        {
            get { return isOpenBoundryDetect; }
            set
            {
                isOpenBoundryDetect = value;
                this.RaisePropertyChanged("IsOpenBoundryDetect");
            }
        }

        /// <summary>
        /// 调度按钮文本
        /// </summary>
        public string StopText
        {
            get { return stopText; }
            set
            {
                stopText = value;
                this.RaisePropertyChanged("StopText");
            }
        }

        public string CaptureButtonText
        {
            get
            {
                return captureButton;

            }
            set
            {
                captureButton = value;
                this.RaisePropertyChanged("CaptureButtonText");
            }
        }

        /// <summary>
        /// AI拍摄按纽文本
        /// </summary>
        public string AiCaptureButtonText
        {
            get { return aiCaptureButtonText; }
            set
            {
                aiCaptureButtonText = value;
                this.RaisePropertyChanged("AiCaptureButtonText");
            }      
        }


        private bool captureButtonIsEnable = true;

        public bool CaptureButtonIsEnable
        {
            get
            {
                return captureButtonIsEnable;

            }
            set
            {
                captureButtonIsEnable = value;
                this.RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        /// <summary>
        /// 导出文本
        /// </summary>
        public string ExportText
        {
            get { return documentExportText; }
            set
            {
                documentExportText = value;
                this.RaisePropertyChanged("ExportText");
            }
        }

        public HotKeyModel CurrentHotKeyModel
        {
            get { return currentHotKeyModel; }
            set
            {
                currentHotKeyModel = value;
                this.RaisePropertyChanged("CurrentHotKeyModel");
            }
        }


        /// <summary>
        /// Starts as an empty collection; ExcuteActionForHotKey indexes it, and
        /// InitializedAttribute hides the hot-key bar when it is empty or holds a null entry.
        /// </summary>
        private ObservableCollection<HotKeyModel> hotKeyModels = new ObservableCollection<HotKeyModel>();

        public ObservableCollection<HotKeyModel> HotKeyModels
        {
            get { return hotKeyModels; }
            set
            {
                hotKeyModels = value;
                this.RaisePropertyChanged("HotKeyModels");
            }
        }

        private Dictionary<string, BaseNavigationViewModel> baseNavigationDic = new Dictionary<string, BaseNavigationViewModel>();

        public Dictionary<string, BaseNavigationViewModel> BaseNavigationDic
        {
            get { return baseNavigationDic; }
            set
            {
                baseNavigationDic = value;
                this.RaisePropertyChanged("BaseNavigationDic");
            }
        }

        private BaseNavigationViewModel baseNavigation;

        /// <summary>
        /// The navigation that the capture overrides forward to; DoCapture replaces it with the
        /// Document entry from AiCaptureSupport and copies that entry's parameter objects into this
        /// view model at the same time.
        /// </summary>
        public BaseNavigationViewModel BaseNavigation
        {
            get { return baseNavigation; }
            set
            {
                baseNavigation = value;
                this.RaisePropertyChanged("BaseNavigation");
            }
        }

        /// <summary>
        /// Finds the hot key whose KeyName equals enterKey and hands it to the service to capture.
        /// An unknown non-empty key does nothing, while a null or empty key falls back to the first
        /// hot key, e.g. ExcuteActionForHotKey("") with three models uses HotKeyModels[0]; with an
        /// empty collection that index throws ArgumentOutOfRangeException.
        /// </summary>
        public void ExcuteActionForHotKey(string enterKey)
        {
            HotKeyModel curModel = HotKeyModels.FirstOrDefault(x => x.KeyName == enterKey);
            if (curModel == null && !string.IsNullOrEmpty(enterKey))
            {
                return;
            }
            else if (curModel == null && string.IsNullOrEmpty(enterKey))
            {
                curModel = HotKeyModels[0];
            }

            HotKeyNavigationViewModelService.HotKeyCapture(curModel);

        }


        /// <summary>
        /// Runs the service's model setup first, then builds the AI navigations, sets visibility
        /// and A3 flags and loads the saved detection switches; the hot-key check reads
        /// HotKeyModels only after the service call.
        /// </summary>
        protected override void InitializedAttribute()
        {
            HotKeyNavigationViewModelService.InitializedModel(this);

            this.aiCaptureSupport = new List<BaseNavigationViewModel>();
            // The Document navigation for the AI loop is marked as hot key, writes under the "AI"
            // child path, has text-to-speech off and uses automatic cropping.
            var docNv = NavigationHelper.CreateNavigationByEnum(NavigationEnum.Document);
            docNv.IsHotKey = true;
            docNv.NavigationParameter.ChildPath = "AI";
            docNv.NavigationParameter.IsOpenTTS = false;
            docNv.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            this.aiCaptureSupport.Add(docNv);

            // The Photocopy navigation gets the same setup, except that IsOpenTTS is left as
            // created.
            var phNv = NavigationHelper.CreateNavigationByEnum(NavigationEnum.Photocopy); 
            phNv.IsHotKey = true;
            phNv.NavigationParameter.ChildPath = "AI";
            phNv.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            this.aiCaptureSupport.Add(phNv);

            SetAiCaptrueVisibility();

            // Hides the hot-key bar when the collection is null, empty or contains a null item;
            // otherwise HotKeyVisible keeps its initial Visible.
            if (!(this.HotKeyModels != null && this.HotKeyModels.Count > 0) || this.HotKeyModels.Any(o => o == null))
                this.HotKeyVisible = Visibility.Collapsed;

            // A3 is shown in the tab and chosen over A4 only when the software setting equals 1
            // and the main device scene reports two cameras.
            if (App.SoftwareModel.IsShowA3InTab == 1 && this.VideoManager.MainDeviceScene.IsDoubleCamera)
            {
                IsShowA3InTab = true;
                IsShowA3 = true;
                IsShowA4 = false;
            }

            // Each detection switch is restored from the last-settings file under
            // LastsettingXmlName through its property setter, so bindings are notified.
            IsTurnOnDuplicateDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnDuplicateDetect:False");

            IsTurnOnExposureDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsTurnOnExposureDetect:True");

            IsOpenBoundryDetect = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenBoundryDetect:True");

            // Writes the field rather than IsOpenAutoRoatate, so no change notification is raised
            // for this value; DoCapture copies it into NavigationParameter.AutoRotate before each
            // AI capture.
            isOpenAutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IsOpenAutoRotate:False");

            this.GroupTypes.Add(NavigationGroupType.OfficeModel);
        }

        public void SetAiCaptrueVisibility()
        {
            // Shows the AI button only when the main device scene exists and its IsAutoAiCaptrue
            // is true; a null scene gives Collapsed through the null-conditional comparison.
            this.AiCaptrueVisibility = this.VideoManager.MainDeviceScene?.IsAutoAiCaptrue == true ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Capture and export commands get their can-execute checks from the service, while the two
        /// AI commands have none. The subscriptions below link hot-key enabling, navigation counts,
        /// timing state and device changes to this instance.
        /// </summary>
        protected override void InitializedCommand()
        {
            this.MouseClickCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.MouseClick);
            this.CaptureCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.Capture, HotKeyNavigationViewModelService.CanCaptrue);
            this.ExportCommand = new DelegateCommand<EventCommandParameter>(HotKeyNavigationViewModelService.Export, HotKeyNavigationViewModelService.CanExport);

            this.AICaptureCommnad = new DelegateCommand<object>(AICapture);
            this.CancelAICaptureCommand = new DelegateCommand<object>(CancelAICapture);

            EventAggregator<HotKeyItemsEnabledChangedEventArgs>.Instance.Event +=
                HotKeyNavigationViewModelService.HotKeyItemsEnabledChanged;

            EventAggregator<NavigationCountChangedArg>.Instance.Event += NavigationCountChanged;

            // Any change in the auto-capture timing state ends an AI run through CancelAICapture,
            // which returns at once if no run is active.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event +=
                VideoAutoCaptureTimingStateChanged;

            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += CuerrentDeviceChanged;
        }

        void CuerrentDeviceChanged(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            // Device switches re-evaluate AI button visibility; an error is logged here instead of
            // reaching the publisher.
            try
            {
                SetAiCaptrueVisibility();

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private void VideoAutoCaptureTimingStateChanged(object arg1, VideoAutoCaptureTimingStateChangedEventArg arg2)
        {
            CancelAICapture(null);
        }


        /// <summary>
        /// Native image handle of the last frame accepted by DetectDuplicate, or IntPtr.Zero when
        /// none is kept. Every read and write takes previousCaptureImageLock because
        /// DetectDuplicate replaces it while CancelAICapture and the boundary branch of DoCapture
        /// release it.
        /// </summary>
        private System.IntPtr previousCaptureImage = IntPtr.Zero;

        private readonly object previousCaptureImageLock = new object();

        /// <summary>
        /// Ends an AI run: it resets the flags, re-enables every hot key, stops device timing,
        /// publishes capture status and automatic cropping, and drops the stored comparison frame
        /// so the next run starts with no previous image. It returns at once when no run is active,
        /// so repeated calls do nothing.
        /// </summary>
        public void CancelAICapture(object obj)
        {
            try
            {
                if (!IsAICapturing)
                    return;

                IsAICapturing = false;

                //////关闭对焦和曝光
                IsTiming = false;

                foreach (HotKeyModel item in HotKeyModels)
                {
                    item.IsEnable = true;
                }
                // Stopping the device timing runs on a thread-pool task, so the events below are
                // published without waiting for it to finish.
                Task.Factory.StartNew(() =>
                {
                    DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                });
                // IsTiming was just set to false, so listeners receive IsBegin = false.
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = IsTiming });

                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = CroppingEnum.Automatic });
                    

                lock (previousCaptureImageLock)
                {
                    // Releases the kept frame and zeroes the handle under the lock, so
                    // DetectDuplicate next stores a fresh frame instead of comparing against a
                    // freed one.
                    CmImageHelper.mcvReleaseImage(previousCaptureImage);

                    previousCaptureImage = IntPtr.Zero;
                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
          
        }

        /// <summary>
        /// Path of the frame saved by DoBeforeCapture for the following DoCapture. Empty means
        /// there is nothing to process, and DoCapture clears it once taken, so each saved frame is
        /// processed at most once.
        /// </summary>
        private string alreadySrcPath = string.Empty;

        /// <summary>
        /// Starts an AI run: it marks capturing and timing, disables every hot key, announces an AI
        /// capture with automatic cropping, and starts device timing with AutoCaptureCallBack as
        /// the tick handler. An exception is logged and leaves the flags as already set.
        /// </summary>
        private void AICapture(object obj)
        {
            try
            {
                // Clears the service's static currentClickModel before the run starts.
                SoltaRix.ViewModels.Services.NavigationBar.HotKeyNavigationViewModelService.currentClickModel = null;

                IsAICapturing = true;

                IsTiming = true;

                foreach (HotKeyModel item in HotKeyModels)
                {
                    item.IsEnable = false;
                }
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg() { IsBegin = IsTiming, IsAiCapture = true });
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs() { Cropping = CroppingEnum.Automatic });
                this.VideoManager.StartAutoCaptureTiming(0, 2, AutoCaptureCallBack, false);

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
          
        }

        /// <summary>
        /// Returns the camera's exposure state, or 1 when exposure detection is off. A value of 0
        /// shows tip -2 and blocks the calling thread for one second, after which capture
        /// continues. Values 2 and 3 queue tips 10 and 11 and make DoCapture skip the frame. If the
        /// SDK call returns false, no tip is shown and whatever it left in exprosureRet is
        /// returned.
        /// </summary>
        private int DetectExprosureState()
        {
            int exprosureRet = 1;
            if (this.IsTurnOnExposureDetect == true)
            {
                bool bRet = SoltaRix.Helpers.CamSDKHelper.camIsExposureStable(this.VideoManager.MainDeviceScene.CurrentDevice.Key, ref exprosureRet);
                if (bRet == true)
                {
                    if (exprosureRet == 0)
                    {
                        // Invoke waits for the UI thread to show the tip before the one-second
                        // sleep begins.
                        App.Current.Dispatcher.Invoke(() =>
                        {
                            SoltaRix.ViewModels.ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-2);
                        });

                        System.Threading.Thread.Sleep(1000);
                        LogHelper.LogInfo("Get exposure sucess, but exposure not complate! Thread.Sleep 1S");
                    }
                    else if (exprosureRet == 2)
                    {
                        App.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            SoltaRix.ViewModels.ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(10);
                        }));
                    }
                    else if (exprosureRet == 3)
                    {
                        App.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            SoltaRix.ViewModels.ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(11);
                        }));
                    }


                }
            }

            return exprosureRet;
        }

        /// <summary>
        /// Runs the native classifier on the loaded frame and packs its outputs into an
        /// AICaptureResult. A return byte of 1 turns text enhancement on, and any other value
        /// leaves it off; IsSame is always false here.
        /// </summary>
        private AICaptureResult PictureClassification(IntPtr srcImagePtr)
        {
            int imageType = 0;
            int CentLine = 0;
            bool IsTextEnhancement = false;
            int angle = 0;
            bool isBoundary = false;


            byte PictureClassificationRet = CmImageHelper.mcvPictureClassification(srcImagePtr, ref imageType, ref CentLine, ref angle, ref isBoundary);

            IsTextEnhancement = PictureClassificationRet == 1 ? true : false;

            AICaptureResult result = new AICaptureResult();
            result.IsSame = false;
            result.ImageType = imageType;
            result.CentLine = CentLine;
            result.IsTextEnhancement = IsTextEnhancement;
            result.Angle = angle;
            result.IsBoundary = isBoundary;
            return result;
        }

        /// <summary>
        /// Returns true when the frame matches the previously accepted one, so DoCapture drops it.
        /// With detection off, it returns false and leaves the kept frame alone. The first frame is
        /// only cloned and kept, a differing frame replaces the kept clone, and a matching frame
        /// keeps the old clone, so a run of identical frames is compared against the first of them.
        /// </summary>
        private bool DetectDuplicate(IntPtr srcImagePtr)
        {
            if (this.IsTurnOnDuplicateDetect == false)
                return false;

            lock (previousCaptureImageLock)
            {
                bool isSamePicture = false;
                if (this.previousCaptureImage == IntPtr.Zero)
                {
                    this.previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                    return false;
                }



                CmImageHelper.mcvCompare1(srcImagePtr, previousCaptureImage, ref isSamePicture);
                if (isSamePicture == false)
                {
                    LogHelper.LogInfo("is new image , exec iamge process");
                    CmImageHelper.mcvReleaseImage(previousCaptureImage);
                    this.previousCaptureImage = CmImageHelper.mcvClone(srcImagePtr);
                    return false;
                }
            }
            // The tip waits for the UI thread, where CancelAICapture takes the same lock, so it is
            // shown outside the lock.
            LogHelper.LogInfo("image same not exec....");
            ViewModelLocator.GetInstance().VideoViewModel.ShowImageSettingTipText(-1);

            return true;
        }

        /// <summary>
        /// Resets the navigation parameters to defaults (no book stretch, automatic cropping, edge
        /// restore on), then overrides them by the classifier's image type. Types 2 to 7 read image
        /// setting, edge restore, auto rotate and punch-hole removal from the last-settings file,
        /// each type under its own keys; type 1, type 8 and unknown types use fixed values.
        /// </summary>
        private void UpdateBaseNavigationParameter(BaseNavigationViewModel baseNvm, AICaptureResult aiResult)
        {
            baseNvm.NavigationParameter.IsUseBookDoubleStretch = false;
            baseNvm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            baseNvm.NavigationParameter.EdgeRestore = true;
            baseNvm.EdgeRestoreIsEnable = true;
            LogHelper.LogInfo("auto ai captrue result: +++++++++++" + aiResult.ImageType.ToString());
            switch (aiResult.ImageType)
            {
                // Type 1 switches to full colour with book double stretch and turns cropping and
                // edge restore off, undoing the defaults set above.
                case 1:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                        baseNvm.NavigationParameter.IsUseBookDoubleStretch = true;
                        baseNvm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.None;
                        baseNvm.NavigationParameter.EdgeRestore = false;
                    }
                    break;
                case 2:
                    {
                        // Type 2 picks the first merge file and type 3 the second, so
                        // MergeFileCollection needs at least one or two entries or the index
                        // throws. TempFileParameter is this view model's own property, which
                        // DoCapture sets from BaseNavigation when it switches navigation.
                        TempFileParameter.MergeCurrentFile = TempFileParameter.MergeFileCollection[0];
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_IdCardNumberImageSetting:FullColor");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberEdgeFixing:True");
                        // When NavigationParameter is this same object, the AutoRotate read here
                        // is overwritten by DoCapture, which sets it from isOpenAutoRotate on the
                        // UI thread just before executing.
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardNumberPunchHoleRemoveal:False");

                    }
                    break;
                case 3:
                    {
                        TempFileParameter.MergeCurrentFile = TempFileParameter.MergeFileCollection[1];
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_IdCardBackImageSetting:FullColor");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackEdgeFixing:True");
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_IdCardBackPunchHoleRemoveal:False");
                    }
                    break;
                case 4:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_InvoiceImageSetting:BlueMode");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoiceEdgeFixing:True");
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoiceAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_InvoicePunchHoleRemoveal:False");

                    }
                    break;
                case 5:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_BlackWhiteDocImageSetting:BlackAndWhiteDocument");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocEdgeFixing:True");
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_BlackWhiteDocPunchHoleRemoveal:False");

                    }
                    break;
                case 6:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_RedDocumentImageSetting:RedMode");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentEdgeFixing:True");
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_RedDocumentPunchHoleRemoveal:False");

                    }
                    break;
                case 7:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = LastSettingHelper.ReadValue<ImageSettingEnum>(LastsettingXmlName, "Key_FullColorImageSetting:ColorDocument");
                        baseNvm.NavigationParameter.EdgeRestore = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorEdgeFixing:True");
                        baseNvm.NavigationParameter.AutoRotate = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorAutoPage:False");
                        baseNvm.NavigationParameter.PunchHoleRemovalIsChecked = LastSettingHelper.ReadValue<bool>(LastsettingXmlName, "Key_FullColorPunchHoleRemoveal:False");

                    }
                    break;
                case 8:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                    }
                    break;
                // Type 8 and any other value take JPG in full colour on top of the defaults set
                // before the switch.
                default:
                    {
                        baseNvm.NavigationParameter.OutputFormat.OutputFormatMode = OutputFormatEnum.JPG;
                        baseNvm.NavigationParameter.ImageSetting.ImageSettingMode = ImageSettingEnum.FullColor;
                    }
                    break;
            }

            // These three values are copied for every type after the switch, so no case can
            // override them.
            baseNvm.NavigationParameter.IsNeedEnhancement = aiResult.IsTextEnhancement;
            baseNvm.NavigationParameter.CenterLine = aiResult.CentLine;
            baseNvm.NavigationParameter.BookAngle = aiResult.Angle;
        }

        /// <summary>
        /// Processes the frame saved on the previous tick. It stops when there is no frame or no
        /// crop rectangles, when exposure returns 2 or 3, when the frame duplicates the last one,
        /// or when boundary detection flags it. Otherwise it switches to the Document navigation
        /// with the scan mode for the image type, applies that type's settings and executes the
        /// navigation on the UI thread.
        /// </summary>
        private void DoCapture(BaseNavigationViewModel baseNvm)
        {
            if (string.IsNullOrEmpty(alreadySrcPath) || baseNvm.VideoParameter.BeforeListRect.Count == 0)
                return;

            int exprosureRet = DetectExprosureState();
            if (exprosureRet == 2 || exprosureRet == 3)
            {
                return;
            }

            LogHelper.LogInfo("Auto AI capture begin.....===================");

            // Takes the path and empties the field before loading, so no later DoCapture can
            // process the same file again.
            string srcFilePath = alreadySrcPath;
            alreadySrcPath = string.Empty;
            IntPtr srcImagePtr = CmImageHelper.mcvLoadImage(srcFilePath);

            // Once loaded, srcImagePtr is released on every path below; only the clone kept by
            // DetectDuplicate outlives it.
            var isDuplicat = DetectDuplicate(srcImagePtr);
            if (isDuplicat)
            {
                CmImageHelper.mcvReleaseImage(srcImagePtr);
                return;
            }
            var result = PictureClassification(srcImagePtr);


            CmImageHelper.mcvReleaseImage(srcImagePtr);


            // A boundary hit also drops the kept comparison frame, so the next frame is treated as
            // the first and cannot be rejected as a duplicate of this one.
            if (IsOpenBoundryDetect && result.IsBoundary == true)
            {
                lock (previousCaptureImageLock)
                {
                    CmImageHelper.mcvReleaseImage(this.previousCaptureImage);
                    this.previousCaptureImage = IntPtr.Zero;
                }
                VideoViewModel vm = ViewModelLocator.GetInstance().VideoViewModel;
                vm.ShowImageSettingTipText(9, result.IsTextEnhancement);
                return;
            }

            // ImageType 2 or 3 needs ScanIdCard and every other type needs Single; both branches
            // take the Document entry, and ScanChangedEventArg is published on the UI thread only
            // when the mode actually changes.
            if (result.ImageType==2 || result.ImageType==3)
            {
                baseNvm = AiCaptureSupport.FirstOrDefault(x => x.Navigation == NavigationEnum.Document);

                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.ScanIdCard)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.ScanIdCard;

                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg()
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));

                }
            }
            else
            {
                baseNvm = AiCaptureSupport.FirstOrDefault(x => x.Navigation == NavigationEnum.Document);

                if (baseNvm.NavigationParameter.Scan.ScanMode != ScanEnum.Single)
                {
                    baseNvm.NavigationParameter.Scan.ScanMode = ScanEnum.Single;

                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        EventAggregator<ScanChangedEventArg>.Instance.Publish(this, new ScanChangedEventArg()
                        {
                            Scan = baseNvm.NavigationParameter.Scan.ScanMode
                        });
                    }));

                }
            }
            // Switching navigation copies its parameter objects into this view model, so
            // UpdateBaseNavigationParameter and ExcuteAction below work on the same
            // NavigationParameter; the service is told on the UI thread.
            if (baseNvm != this.BaseNavigation)
            {
                BaseNavigation = baseNvm;
                NavigationParameter = BaseNavigation.NavigationParameter;
                ToolBarParameter.NavigationParameterModel = NavigationParameter;
                TempFileParameter = BaseNavigation.TempFileParameter;

                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    HotKeyNavigationViewModelService.PushEvent(BaseNavigation);
                }));
            }

            // Runs after the navigation switch, so the settings land on the parameters that
            // ExcuteAction below uses.
            UpdateBaseNavigationParameter(baseNvm, result);




            // The tip is queued with BeginInvoke, while the execution below uses Invoke, so this
            // callback waits until the navigation action has run on the UI thread.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                VideoViewModel vm = ViewModelLocator.GetInstance().VideoViewModel;
                vm.ShowImageSettingTipText(result.ImageType, result.IsTextEnhancement);
            }));

            App.Current.Dispatcher.Invoke(new Action(() =>
            {
                NavigationParameter.AutoRotate = isOpenAutoRotate;
                BaseNavigation.ExcuteAction(Navigation, NavigationParameter, ToolBarParameter);
            }));
        }

        /// <summary>
        /// Saves a frame to a new temp file under the "AI" child and stores crop rectangles from
        /// the live preview for DoCapture. A failed save empties alreadySrcPath, so DoCapture
        /// skips; the preview rectangles are still fetched and stored either way, replacing the
        /// list cleared above.
        /// </summary>
        private void DoBeforeCapture(BaseNavigationViewModel baseNvm)
        {
            IVideoManagerService vms = ViewModelLocator.GetInstance().IVideoManagerService;

            alreadySrcPath = PathHelper.CreateSrcTempleImageFilePath(Navigation, "AI");
            baseNvm.VideoParameter.BeforeListRect.Clear();
            bool bRet = vms.CaptureM(this.VideoManager.MainDeviceScene.CurrentDevice, alreadySrcPath);
            if (bRet == false)
            {
                baseNvm.VideoParameter.BeforeListRect.Clear();
                alreadySrcPath = string.Empty;
            }


            List<MRectR> rects = vms.GetCroppingPosFromPreview(this.VideoManager.MainDeviceScene.CurrentDevice);

            LogHelper.LogInfo("BeforeListRect:" + rects.Count.ToString());

            baseNvm.VideoParameter.BeforeListRect = rects;
        }
        /// <summary>
        /// Tick handler passed to StartAutoCaptureTiming: the tick one before the last prepares the
        /// frame and the final tick processes it. For example, with totalValue 2, curValue 1 runs
        /// DoBeforeCapture, curValue 2 runs DoCapture and curValue 0 does nothing. Ticks are
        /// ignored while the Document navigation's capture button is disabled.
        /// </summary>
        public void AutoCaptureCallBack(int curValue, int totalValue)
        {

            BaseNavigationViewModel baseNvm = AiCaptureSupport.FirstOrDefault(x => x.Navigation == NavigationEnum.Document);
            if (baseNvm == null)
                return;
            DocumentNavigationViewModel docBaseVm = baseNvm as DocumentNavigationViewModel;

            if (docBaseVm.CaptureButtonIsEnable == false)
                return;

            if (curValue == totalValue)
            {
                DoCapture(baseNvm);
            }
            else if (curValue + 1 == totalValue)
            {
                DoBeforeCapture(baseNvm);
            }
            

        }
        /// <summary>
        /// Fills the button and hot-key texts from the current language package, with "AI "
        /// prefixed to the photo text for the AI button. An exception on any lookup skips the
        /// remaining assignments and is only logged.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            try
            {
                CaptureButtonText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
                AiCaptureButtonText = "AI " + LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
                ExportText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
                StopText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];

                if (hotKeyModels != null)
                {
                    foreach (HotKeyModel item in hotKeyModels)
                    {
                        item.Name = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage[item.KeyName];
                    }
                }



            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The capture pipeline calls are forwarded to the current BaseNavigation, whose result is
        /// returned unchanged; they need BaseNavigation to be set.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            bool bRet = this.BaseNavigation.BeforeCapture(service, pageModels);

            return bRet;

        }

        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            bool bRet = this.BaseNavigation.CaptureM(serviceModel, pageModels);

            return bRet;
        }

        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            this.BaseNavigation.AfterCapture(serviceModel, pageModels);
        }

        public void ScanCapture()
        {
            // Executes with this view model's Navigation but with BaseNavigation's parameters and
            // the shared ToolBarParameter.
            ExcuteAction(Navigation, BaseNavigation.NavigationParameter, ToolBarParameter);
        }

        public override void Start(BaseNavigationViewModel baseVm)
        {
            HotKeyNavigationViewModelService.CommonStart(baseVm);
        }

        public override void Stop(BaseNavigationViewModel baseVm)
        {
            HotKeyNavigationViewModelService.CommonStop(baseVm);
        }
        #region 设备导航消息处理

        /// <summary>
        /// Forwards every navigation listed in the event to the service together with the event's
        /// Type; a null argument is ignored.
        /// </summary>
        private void NavigationCountChanged(object arg1, NavigationCountChangedArg arg2)
        {
            if (arg2 != null)
            {
                foreach (NavigationEnum navigation in arg2.NavagationEnums)
                {
                    HotKeyNavigationViewModelService.NavigationCountChanged(this, arg2.Type, navigation);
                }

            }
        }

        #endregion


        /// <summary>
        /// Ignores all three arguments and runs the service's export with a null command parameter.
        /// </summary>
        public void ExportAction(NavigationEnum navigationEunm, Models.Navigation.NavigationParameterModel navigationParameter, List<string> srcPathList)
        {
            HotKeyNavigationViewModelService.Export(null);
        }
    }
}
