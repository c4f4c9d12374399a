/*
 * Backs the status bar: it holds the localized labels, combo-box indexes, visibility flags and
 * grid layout values that the view binds to, and hands most user actions to static
 * StatusBarViewModelService handlers. Setup runs through three base-class overrides.
 * InitializedAttribute fetches the shared VideoManagerViewModel and applies App.SoftwareModel
 * display flags. InitializedCommand wires the commands and event-aggregator subscriptions.
 * RegisterLanguageHandle fills the labels. The device list is shared with
 * VideoManagerViewModel.MainDeviceScene: the event handlers copy or merge its devices into
 * MainDeviceCollection and update DeviceIndex and CurrentMainDevice, posting the work to the UI
 * dispatcher when it comes from an aggregated event.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Models;
using SoltaRix.Models.TempFile;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Speech.Recognition;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    public class StatusBarViewModel : BaseViewModel
    {
        private bool shadeLayer;
        private string deviceText;
        private string videoFormatText;
        private string resolutionText;
        private string viewScaleText;
        private string fileSizeText;
        private ScaleOptionModel currentScale;
        private double scale;
        private string videoSettingText;
        private bool isUnSelectVideo;
        private string switchToVideoText;
        /// <summary>
        /// The selection indexes start at -1, which a WPF selector reads as no selected item until
        /// a device list or initialization sets a real index.
        /// </summary>
        private int visualizerResolutionIndex = -1;
        private int videoResolutionIndex = -1;
        private int formatIndex = -1;
        private int resolutionIndex = -1;
        private int deviceIndex = -1;
        /// <summary>
        /// Both resolution selectors start hidden and are shown only when something assigns the
        /// visibility properties.
        /// </summary>
        private Visibility videoResolutionVisible = Visibility.Hidden;
        private Visibility visualizerResolutionVisible = Visibility.Hidden;
        private FileModel file = new FileModel();
        private int scaleIndex = 0;
        private ObservableCollection<ScaleOptionModel> scaleCollection = new ObservableCollection<ScaleOptionModel>();
        private Visibility fomatSelectorVisibility = Visibility.Visible;
        /// <summary>
        /// These are grid positions for the view. ResolutionWidth starts at 2* but
        /// InitializedAttribute always replaces it with 0 or 1*.
        /// </summary>
        private int resolutionSelectorGridPos = 4;
        private GridLength resolutionWidth = new GridLength(2, GridUnitType.Star);
        private int scaleViewControlGridPos = 6;
        private Visibility videoSettingVisibility = Visibility.Collapsed;
        private BaseDevice currentMainDevice = new BaseDevice();
        private ObservableCollection<DeviceModel> mainDeviceCollection = new ObservableCollection<DeviceModel>();
        private bool setToVideoBtnVisible = true;
        /// <summary>
        /// One-shot flag read by VideoShowChangedEvent. It makes ResolutionIndex reset to 0 only
        /// the first time a device list is present.
        /// </summary>
        private bool IsFirstLoaded = true;

        #region 属性

        //视频分辨率更改
        public ICommand VisualizerResolutionChanged { get; set; }
        //视频分辨率更改
        public ICommand VideoResolutionChanged { get; set; }
        //视频格式更改
        public ICommand FormatChanged { get; set; }
        //分辨率格式
        public ICommand ResolutionChanged { get; set; }
        //相机更改
        public ICommand DeviceSelectionChanged { get; set; }

        public ICommand VideoSettingCommand { get; set; }

        public ICommand ScaleViewComboBoxSelectedCommand { get; set; }

        public ICommand SetToVideoCommand { get; set; }

        /// <summary>
        /// 工具栏遮罩层
        /// </summary>
        public bool ShadeLayer
        {
            get { return shadeLayer; }
            set
            {
                // The equality guard suppresses PropertyChanged when the value is unchanged. Most
                // other setters here raise it on every assignment.
                if (shadeLayer == value)
                    return;
                shadeLayer = value;
                RaisePropertyChanged("ShadeLayer");
            }
        }

        /// <summary>
        /// 设备选择中文
        /// </summary>
        public string DeviceText
        {
            get { return deviceText; }
            set
            {
                deviceText = value;
                RaisePropertyChanged("DeviceText");
            }
        }
        /// <summary>
        /// 视频格式中文
        /// </summary>

        public string VideoFormatText
        {
            get { return videoFormatText; }
            set
            {
                videoFormatText = value;
                RaisePropertyChanged("VideoFormatText");
            }
        }
        /// <summary>
        /// 分辨率中文
        /// </summary>
        public string ResolutionText
        {
            get { return resolutionText; }
            set
            {
                resolutionText = value;
                RaisePropertyChanged("ResolutionText");
            }
        }
        /// <summary>
        /// 视频显示比例中文
        /// </summary>
        public string ViewScaleText
        {
            get { return viewScaleText; }
            set
            {
                viewScaleText = value;
                RaisePropertyChanged("ViewScaleText");
            }
        }
        /// <summary>
        /// 文件大小中文
        /// </summary>
        public string FileSizeText
        {
            get { return fileSizeText; }
            set
            {
                fileSizeText = value;
                RaisePropertyChanged("FileSizeText");
            }
        }
        /// <summary>
        /// 视频设置中文
        /// </summary>
        public string VideoSettingText
        {
            get { return videoSettingText; }
            set
            {
                videoSettingText = value;
                RaisePropertyChanged("VideoSettingText");
            }
        }

        public int VisualizerResolutionIndex
        {
            get { return visualizerResolutionIndex; }
            set
            {
                visualizerResolutionIndex = value;
                RaisePropertyChanged("VisualizerResolutionIndex");
            }
        }

        public int VideoResolutionIndex
        {
            get { return videoResolutionIndex; }
            set
            {
                videoResolutionIndex = value;
                RaisePropertyChanged("VideoResolutionIndex");
            }
        }

        public int FormatIndex
        {
            get { return formatIndex; }
            set
            {
                formatIndex = value;
                RaisePropertyChanged("FormatIndex");
            }
        }

        public int ResolutionIndex
        {
            get { return resolutionIndex; }
            set
            {
                resolutionIndex = value;
                RaisePropertyChanged("ResolutionIndex");
            }
        }

        /// <summary>
        /// SetToVideo writes 0 here, and ReSetDevicesEvent writes the position of the scene's
        /// current device, which can be -1 if that device is not in the list.
        /// </summary>
        public int DeviceIndex
        {
            get { return deviceIndex; }
            set
            {
                deviceIndex = value;
                RaisePropertyChanged("DeviceIndex");
            }
        }

        /// <summary>
        /// Assigned in InitializedAttribute from ViewModelLocator and may be null there. The device
        /// reset handler checks for null before reading MainDeviceScene.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel { get; set; }

        public Visibility VideoResolutionVisible
        {
            get { return videoResolutionVisible; }
            set
            {
                if (videoResolutionVisible == value)
                    return;
                videoResolutionVisible = value;
                RaisePropertyChanged("VideoResolutionVisible");
            }
        }

        public Visibility VisualizerResolutionVisible
        {
            get { return visualizerResolutionVisible; }
            set
            {
                if (visualizerResolutionVisible == value)
                    return;
                visualizerResolutionVisible = value;
                RaisePropertyChanged("VisualizerResolutionVisible");
            }
        }

        public FileModel File
        {
            get { return file; }
            set
            {
                file = value;
                RaisePropertyChanged("File");
            }
        }

        public int ScaleIndex
        {
            get { return scaleIndex; }
            set
            {
                scaleIndex = value;
                RaisePropertyChanged("ScaleIndex");
            }
        }

        public ScaleOptionModel CurrentScale
        {
            get { return currentScale; }
            set
            {
                currentScale = value;
                RaisePropertyChanged("CurrentScale");
            }
        }

        public ObservableCollection<ScaleOptionModel> ScaleCollection
        {
            get { return scaleCollection; }
            set
            {
                scaleCollection = value;
                RaisePropertyChanged("ScaleCollection");
            }
        }

        /// <summary>
        /// Updated from each VideoViewScaleChangedEventArgs before
        /// StatusBarViewModelService.ScaleRateChangedEvent is told about it.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                RaisePropertyChanged("Scale");
            }
        }

        public Visibility FomatSelectorVisibility
        {
            get { return fomatSelectorVisibility; }
            set
            {
                fomatSelectorVisibility = value;
                RaisePropertyChanged("FomatSelectorVisibility");
            }
        }

        public int ResolutionSelectorGridPos
        {
            get { return resolutionSelectorGridPos; }
            set
            {
                resolutionSelectorGridPos = value;
                RaisePropertyChanged("ResolutionSelectorGridPos");
            }
        }

        public GridLength ResolutionWidth
        {
            get { return resolutionWidth; }
            set
            {
                resolutionWidth = value;
                RaisePropertyChanged("ResolutionWidth");
            }
        }

        public int ScaleViewControlGridPos
        {
            get { return scaleViewControlGridPos; }
            set
            {
                scaleViewControlGridPos = value;
                RaisePropertyChanged("ScaleViewControlGridPos");
            }
        }

        public Visibility VideoSettingVisibility
        {
            get { return videoSettingVisibility; }
            set
            {
                videoSettingVisibility = value;
                RaisePropertyChanged("VideoSettingVisibility");
            }
        }

        public BaseDevice CurrentMainDevice
        {
            get { return currentMainDevice; }
            set
            {
                currentMainDevice = value;
                RaisePropertyChanged("CurrentMainDevice");
            }
        }

        public ObservableCollection<DeviceModel> MainDeviceCollection
        {
            get { return mainDeviceCollection; }
            set
            {
                mainDeviceCollection = value;
                RaisePropertyChanged("MainDeviceCollection");
            }
        }

        /// <summary>
        /// Set true when devices are reset while no video is showing, and set false again once
        /// SetToVideo finds at least one device.
        /// </summary>
        public bool IsUnSelectVideo
        {
            get { return isUnSelectVideo; }
            set
            {
                isUnSelectVideo = value;
                RaisePropertyChanged("IsUnSelectVideo");
            }
        }

        public string SwitchToVideoText
        {
            get { return switchToVideoText; }
            set
            {
                switchToVideoText = value;
                RaisePropertyChanged("SwitchToVideoText");
            }
        }

        public bool SetToVideoBtnVisible
        {
            get { return setToVideoBtnVisible; }
            set
            {
                setToVideoBtnVisible = value;
                RaisePropertyChanged("SetToVideoBtnVisible");
            }
        }
        #endregion

        #region 构造方法

        public StatusBarViewModel()
        {
        }

        #endregion

        #region 初始化

        /// <summary>
        /// Resolves the shared VideoManagerViewModel and derives the layout from App.SoftwareModel
        /// flags before the scale options are built.
        /// </summary>
        protected override void InitializedAttribute()
        {
            ViewModelLocator locator = ViewModelLocator.GetInstance();
            VideoManagerViewModel = locator.VideoManagerViewModel;
            // An IsShowOutPutFormate of 0 hides the format selector and collapses its column to
            // width 0. Any other value shows it at 1*.
            if (App.SoftwareModel.IsShowOutPutFormate == 0)
            {
                ResolutionWidth = new GridLength(0);
                FomatSelectorVisibility = Visibility.Collapsed;
            }
            else
            {
                FomatSelectorVisibility = Visibility.Visible;
                ResolutionWidth = new GridLength(1, GridUnitType.Star);
            }
            // The video setting button appears only when all three conditions hold. A null
            // VideoManagerViewModel short-circuits to Collapsed instead of dereferencing
            // MainDeviceScene.
            if (VideoManagerViewModel != null && VideoManagerViewModel.MainDeviceScene.IsVideoShow && App.SoftwareModel.IsShowVideoControl == 1)
                VideoSettingVisibility = Visibility.Visible;
            else
                VideoSettingVisibility = Visibility.Collapsed;

            StatusBarViewModelService.InitializedScale(this);
        }

        /// <summary>
        /// Most commands go straight to static service methods, which receive only the event
        /// parameter. SetToVideo and the scale lambda use this instance's state directly.
        /// </summary>
        protected override void InitializedCommand()
        {
            VisualizerResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.VisualizerResolutionChanged);
            VideoResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.VideoResolutionChanged);
            FormatChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.FormatChanged);
            ResolutionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.ResolutionChanged);
            DeviceSelectionChanged = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.DeviceSelectionChanged);
            VideoSettingCommand = new DelegateCommand<object>(StatusBarViewModelService.VideoSetting);
            ScaleViewComboBoxSelectedCommand = new DelegateCommand<EventCommandParameter>(StatusBarViewModelService.ScaleViewComboBoxSelected);
            SetToVideoCommand = new DelegateCommand<object>(SetToVideo);
            EventAggregator<VideoShowChangedArg>.Instance.Event += VideoShowChangedEvent;
            EventAggregator<FolderSelectedChangedEventArg>.Instance.Event += StatusBarViewModelService.FolderSelectedChanged;
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Event += StatusBarViewModelService.CaptureStatusChanged;
            EventAggregator<AutoFigTranslatingStateEventArg>.Instance.Event += StatusBarViewModelService.AutoFigTranslatingStateEvent;
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += StatusBarViewModelService.NavigationSelectionChanged;
            // The new scale is stored on this view model first, so the service call sees the
            // updated value. For example, an event with Scale 1.5 sets Scale to 1.5 and passes 1.5
            // along.
            EventAggregator<VideoViewScaleChangedEventArgs>.Instance.Event += (s, e) =>
           {
               Scale = e.Scale;
               StatusBarViewModelService.ScaleRateChangedEvent(this, Scale);
           };
            // Both subscriptions use the name ReSetDevicesEvent. The overload is chosen by the
            // event argument type, so the two events run different handlers below.
            EventAggregator<ReSetDevicesEventArg>.Instance.Event += ReSetDevicesEvent;
            EventAggregator<ResetUIByDevChangedEventArg>.Instance.Event += ReSetDevicesEvent;
        }

        /// <summary>
        /// Each label is looked up by key in the current language package. Calling this again after
        /// the package changes refreshes every bound label.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            DeviceText = LanguageHelper.CurrentPackage["DEVICECHOICEKEY"];
            VideoFormatText = LanguageHelper.CurrentPackage["VIDEOFORMATKEY"];
            ResolutionText = LanguageHelper.CurrentPackage["RESOLUTIONKEY"];
            ViewScaleText = LanguageHelper.CurrentPackage["VIEWSCALEKEY"];
            FileSizeText = LanguageHelper.CurrentPackage["FILESIZEKEY"];
            VideoSettingText = LanguageHelper.CurrentPackage["VIDEOSETTINGKEY"];
            SwitchToVideoText = LanguageHelper.CurrentPackage["SWITCHTOVIDEOTEXT"];
        }

        /// <summary>
        /// Acts only when IsShowDevice is set and both CommonMainViewModel and
        /// VideoManagerViewModel exist. Otherwise it returns silently and leaves the list and index
        /// as they were.
        /// </summary>
        private void ReSetDevicesEvent(object sender, ResetUIByDevChangedEventArg e)
        {
            if (e.IsShowDevice)
            {
                var commonMainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                if (commonMainViewModel == null)
                    return;
                if (VideoManagerViewModel == null)
                    return;
                if (VideoManagerViewModel.MainDeviceScene.DeviceCollection != null
                 && VideoManagerViewModel.MainDeviceScene.DeviceCollection.Count > 0)
                {
                    // Assigns the scene's own collection instance rather than a copy, so later
                    // changes to the scene's list appear directly in the status bar's device
                    // selector.
                    MainDeviceCollection = VideoManagerViewModel.MainDeviceScene.DeviceCollection;
                    // A current device with both VID and PID empty counts as no real selection, so
                    // the first entry is selected. Otherwise IndexOf finds the current device's
                    // position, or -1 if it is absent.
                    if (string.IsNullOrEmpty(VideoManagerViewModel.MainDeviceScene.CurrentDevice.VID) &&
                      string.IsNullOrEmpty(VideoManagerViewModel.MainDeviceScene.CurrentDevice.PID))
                    {
                        DeviceIndex = 0;
                    }
                    else
                    {
                        DeviceIndex = VideoManagerViewModel.MainDeviceScene.DeviceCollection.IndexOf(VideoManagerViewModel.MainDeviceScene.CurrentDevice);
                    }

                    // The main view's group models and tabs are re-enabled only when the scene
                    // actually has devices.
                    MainViewModel mainViewModel = commonMainViewModel.MainViewModel;
                    mainViewModel.IsGroupModelsEnabled = true;
                    mainViewModel.IsTabEnabled = true;
                }
            }
        }
        #endregion

        #region 命令相关方法

        /// <summary>
        /// Does nothing when no devices are listed. Otherwise it moves the selection to the first
        /// device and clears IsUnSelectVideo.
        /// </summary>
        private void SetToVideo(object e)
        {
            StatusBarView view = e as StatusBarView;
            if (MainDeviceCollection != null && MainDeviceCollection.Count > 0)
            {
                // Changing DeviceIndex to 0 changes the bound selection, which lets the view's
                // selection-changed path apply the device. If the index is already 0, no selection
                // change would occur, so the service applies the selected device directly.
                if (DeviceIndex != 0)
                {
                    DeviceIndex = 0;
                }
                else
                {
                    StatusBarViewModelService.SetSelectedDevice(this);
                }
                IsUnSelectVideo = false;
            }
        }

        /// <summary>
        /// A null argument is ignored. Everything else runs asynchronously on the UI dispatcher
        /// because it changes bound properties and the bound device collection.
        /// </summary>
        private void VideoShowChangedEvent(object arg1, VideoShowChangedArg arg2)
        {
            if (arg2 != null)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        VideoManagerViewModel vmVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                        // When video closes, only the settings button is collapsed. The device
                        // list is left untouched.
                        if (!arg2.IsShow) //如果关闭了窗口
                        {
                            VideoSettingVisibility = Visibility.Collapsed;
                            return;
                        }
                        // Showing video makes the settings button visible only when
                        // IsShowVideoControl is 1. With any other value the previous visibility
                        // stays.
                        if (App.SoftwareModel.IsShowVideoControl == 1)
                            VideoSettingVisibility = Visibility.Visible;
                        if (vmVm.MainDeviceScene != null)
                        {
                            if (vmVm.MainDeviceScene.DeviceCollection != null &&
                                vmVm.MainDeviceScene.DeviceCollection.Count > 0)
                            {
                                // Devices are merged using Equals, so repeated show events do not
                                // add duplicates. For example, if the scene has devices A and B
                                // and the list already holds A, only B is appended.
                                foreach (DeviceModel dev in vmVm.MainDeviceScene.DeviceCollection)
                                {
                                    if (!MainDeviceCollection.Any(o => o.Equals(dev)))
                                    {
                                        MainDeviceCollection.Add(dev);
                                    }
                                }
                                // Runs once per view model lifetime: the first time a non-empty
                                // device list is seen, the resolution selector is set to its first
                                // entry and the flag is cleared.
                                if (vmVm != null && IsFirstLoaded)
                                {
                                    ResolutionIndex = 0;
                                    IsFirstLoaded = false;
                                }
                            }
                            // Points CurrentMainDevice at the scene even when it has no devices,
                            // so bindings follow the scene's own state.
                            CurrentMainDevice = vmVm.MainDeviceScene;
                        }

                    }
                    catch (Exception ex)
                    {
                        LogHelper.LogError(ex.StackTrace);
                    }
                }));
            }
        }

        /// <summary>
        /// Does nothing unless the scene reports light-control support. The device call runs on a
        /// background task so the UI thread is not blocked.
        /// </summary>
        private void OpenLight()
        {
            if (VideoManagerViewModel.MainDeviceScene.IsSupportLightCtrl)
            {
                Task.Factory.StartNew(() =>
                {
                    DeviceOpManager.OpenLight(VideoManagerViewModel.MainDeviceScene, true);
                }).ContinueWith(o =>
                {
                    VideoManagerViewModel.MainDeviceScene.IsOpenLight = true;
                    ToolBarViewModel toolbarViewModel = ViewModelLocator.GetInstance().ToolBarViewModel;
                });
            }
        }
        /// <summary>
        /// Like the other handlers, the list changes are posted to the UI dispatcher, where the
        /// bound collection is modified.
        /// </summary>
        private void ReSetDevicesEvent(object sender, ReSetDevicesEventArg e)
        {
            VideoManagerViewModel vmVm = sender as VideoManagerViewModel;
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (e.IsVideoShowing) //视频正在显示没设备会关闭视频   视频关闭的话会自己加载设备
                {
                    // Each device's CurrentDevice is appended without a duplicate check, unlike
                    // the merge in VideoShowChangedEvent.
                    foreach (MainDevice item in e.Devices)
                    {
                        MainDeviceCollection.Add(item.CurrentDevice);
                    }
                }
                else
                {
                    // With no video showing, the list is cleared through the backing field. This
                    // keeps the same collection object, and the collection itself notifies its
                    // bindings of the clear. CurrentMainDevice is replaced by an empty BaseDevice
                    // so nothing stays selected.
                    IsUnSelectVideo = true;
                    mainDeviceCollection.Clear();
                    CurrentMainDevice = new BaseDevice();
                }
            }));
        }
        #endregion
    }
}
