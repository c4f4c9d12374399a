/*
 * A photo-capture navigation bar view model: it holds bindable state such as captions, visibility
 * and enable flags and timing options, and passes almost all behaviour to the static
 * PhotoNavigationViewModelService, handing it this instance so the service can read and write that
 * state. InitializedAttribute fills the option lists through the service. InitializedCommand binds
 * the commands to service methods and subscribes to two EventAggregator events. A video-show
 * change turns cropping and image settings on or off depending on the current device type, and any
 * auto-capture timing state change stops timing. RegisterLanguageHandle reloads every caption from
 * the current language package. The capture hooks and the two UpdateNavigationParameter overloads
 * forward to the service or the base class, and then resolve Timing against this instance's own
 * TimingOptionModels.
 */
using SoltaRix.Enums;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using LanleVel.MVVM.Framework;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SoltaRix.ViewModels.Services.NavigationBar;
using System.Windows.Media.Imaging;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.EventHandlers.VideoManager;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Behaviour lives in PhotoNavigationViewModelService, which gets this object, or another
    /// BaseNavigationViewModel, as an argument. The properties below are mostly state that the
    /// service reads and sets.
    /// </summary>
    public class PhotoNavigationViewModel : BaseNavigationViewModel
    {
        #region member

        /// <summary>
        /// 单张处理线程
        /// </summary>
        public BackgroundWorker SingleImageProcessThread = null;

        #endregion
        #region attribute

        #region commmand
        /// <summary>
        /// 拍照Command
        /// </summary>
        public ICommand CaptureCommand { get; set; }

        /// <summary>
        /// 拍照计时Command
        /// </summary>
        public ICommand PhotoStartTimingCommand { get; set; }

        /// <summary>
        /// 拍照结束计时Command
        /// </summary>
        public ICommand PhotoStopTimingCommand { get; set; }

        /// <summary>
        /// 当切割被修改事件
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// 当计时被修改事件
        /// </summary>
        public ICommand SelectedTimingChangedCommand { get; set; }

        /// <summary>
        /// 当图像设置被选中时触发Command
        /// </summary>
        public ICommand ImageSettingChangedCommand { get; set; }

        /// <summary>
        /// 当输出格式被选中时出发Command
        /// </summary>
        public ICommand SelectedOutputFormatChangedCommand { get; set; }

        #endregion

        #region property

        /// <summary>
        /// 当前Secheme LOGO
        /// </summary>
        public BitmapImage SechemeLogoIcon
        {
            get { return this.sechemeLogoIcon; }
            set
            {
                this.sechemeLogoIcon = value;
                RaisePropertyChanged("SechemeLogoIcon");
            }
        }

        /// <summary>
        /// Starts as an empty BitmapImage, not null, so the logo binding has an image object before
        /// any logo is assigned.
        /// </summary>
        private BitmapImage sechemeLogoIcon = new BitmapImage();

        /// <summary>
        /// Crop Name
        /// </summary>
        public string CroppingName
        {
            get { return this._croppingName; }
            set
            {
                this._croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private string _croppingName;

        /// <summary>
        /// Timing Name
        /// </summary>
        public string TimingName
        {
            get { return this.timingName; }
            set
            {
                this.timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }

        private string timingName;

        /// <summary>
        /// photoButtonText
        /// </summary>
        public string PhotoButtonText
        {
            get { return this.photoButtonText; }
            set
            {
                this.photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        private string photoButtonText;

        /// <summary>
        /// TimingOptionModels
        /// </summary>
        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return this.timingOptionModels; }
            set
            {
                this.timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }

        private ObservableCollection<TimingOptionModel> timingOptionModels;

        /// <summary>
        /// PhotoTimingVisibility
        /// </summary>
        public Visibility PhotoTimingVisibility
        {
            get { return this.photoTimingVisibility; }
            set
            {
                this.photoTimingVisibility = value;
                RaisePropertyChanged("PhotoTimingVisibility");
            }
        }

        /// <summary>
        /// The timing area starts collapsed while the capture area below starts visible.
        /// </summary>
        private Visibility photoTimingVisibility = Visibility.Collapsed;


        /// <summary>
        /// PhotoCaptureVisibility
        /// </summary>
        public Visibility PhotoCaptureVisibility
        {
            get { return this.photoCaptureVisibility; }
            set
            {
                this.photoCaptureVisibility = value;
                RaisePropertyChanged("PhotoCaptureVisibility");
            }
        }

        private Visibility photoCaptureVisibility = Visibility.Visible;

        /// <summary>
        /// CaptureButtonIsEnable
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get { return this.captureButtonIsEnable; }
            set
            {
                this.captureButtonIsEnable = value;
                RaisePropertyChanged("CaptureButtonIsEnable");
            }
        }

        /// <summary>
        /// Capture starts enabled. Whether the command can run is still decided by CanCaptrue on
        /// CaptureCommand.
        /// </summary>
        private bool captureButtonIsEnable = true;

        /// <summary>
        /// PhotoStartTimingText
        /// </summary>
        public string PhotoStartTimingText
        {
            get { return this.photoStartTimingText; }
            set
            {
                this.photoStartTimingText = value;
                RaisePropertyChanged("PhotoStartTimingText");
            }
        }

        private string photoStartTimingText;

        /// <summary>
        /// PhotoStopTimingText
        /// </summary>
        public string PhotoStopTimingText
        {
            get { return this.photoStopTimingText; }
            set
            {
                this.photoStopTimingText = value;
                RaisePropertyChanged("PhotoStopTimingText");
            }
        }

        private string photoStopTimingText;

        /// <summary>
        /// PhotoStartTimingIsVisble
        /// </summary>
        public bool PhotoStartTimingIsVisble
        {
            get
            {
                return this.photoStartTimingIsVisble;
            }
            set
            {
                this.photoStartTimingIsVisble = value;
                RaisePropertyChanged("PhotoStartTimingIsVisble");
            }
        }

        /// <summary>
        /// Start and stop timing buttons start in opposite states: start shown, stop hidden.
        /// </summary>
        private bool photoStartTimingIsVisble = true;

        /// <summary>
        /// PhotoStopTimingIsVisble
        /// </summary>
        public bool PhotoStopTimingIsVisble
        {
            get
            {
                return this.photoStopTimingIsVisble;
            }
            set
            {
                this.photoStopTimingIsVisble = value;
                RaisePropertyChanged("PhotoStopTimingIsVisble");
            }
        }

        private bool photoStopTimingIsVisble = false;

        /// <summary>
        /// IsCropEnabled
        /// </summary>
        public bool IsCropEnabled
        {
            get
            {
                return this.isCropEnabled;
            }
            set
            {
                this.isCropEnabled = value;
                RaisePropertyChanged("IsCropEnabled");
            }
        }

        /// <summary>
        /// Cropping and image settings start enabled. VideoShowChanged turns both off when the
        /// active device is not a DVB camera.
        /// </summary>
        private bool isCropEnabled = true;

        /// <summary>
        /// ImageSettingIsEnable
        /// </summary>
        public bool ImageSettingIsEnable
        {
            get
            {
                return this.imageSettingIsEnable;
            }
            set
            {
                this.imageSettingIsEnable = value;
                RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        private bool imageSettingIsEnable = true;

        #endregion

        #endregion

        #region method
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Model initialization runs first, and the timing, cropping, image setting, output
            // format, name format and prefix lists are then filled in this order.
            PhotoNavigationViewModelService.InitailizedModel(this);

            #region ViewModel Name

            PhotoNavigationViewModelService.InitializedTiming(this);
            PhotoNavigationViewModelService.InitailizedCropping(this);
            PhotoNavigationViewModelService.InitailizedImageSetting(this);
            PhotoNavigationViewModelService.InitailizedOutputFormat(this);
            PhotoNavigationViewModelService.InitailizedNameFormat(this);
            PhotoNavigationViewModelService.InitailizedPrefix(this);
            // Adds EducationModel to the inherited GroupTypes collection once each time attributes
            // are initialized.
            this.GroupTypes.Add(NavigationGroupType.EducationModel);

            #endregion
        }
        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            // Execution and the can-execute check both come from the service, so the capture
            // button's enabled state follows CanCaptrue.
            this.CaptureCommand = new DelegateCommand<object>
                (
                PhotoNavigationViewModelService.Captrue,
                PhotoNavigationViewModelService.CanCaptrue
                );

            this.PhotoStartTimingCommand = new DelegateCommand<object>
                (
                PhotoNavigationViewModelService.PhotoStartTiming,
                PhotoNavigationViewModelService.CanStartTiming
                );

            this.PhotoStopTimingCommand = new DelegateCommand<object>
                (
                PhotoNavigationViewModelService.PhotoStopTiming,
                PhotoNavigationViewModelService.CanStopTiming
                );

            // The selection-changed commands are built with no can-execute delegate and receive an
            // EventCommandParameter from the view. SelectedCroppingChanged below builds one by
            // hand to reuse the same handler.
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>
                (
                 PhotoNavigationViewModelService.SelectedCroppingChanged
                );

            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>
                (
                 PhotoNavigationViewModelService.SelectedTimingChanged
                );

            this.SelectedOutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>
                (
                PhotoNavigationViewModelService.SelectedOutputFormatChanged
                );

            this.ImageSettingChangedCommand = new DelegateCommand<EventCommandParameter>
                (
                PhotoNavigationViewModelService.SelectedImageSettingChanged
                );
            // A video-show change event re-checks which device is active and updates the crop and
            // image-setting flags.
            EventAggregator<VideoShowChangedArg>.Instance.Event += this.VideoShowChanged;

            // Sender and arguments are ignored, so every raise of this event stops timing on this
            // instance, whatever state the arguments report.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
            {
                PhotoNavigationViewModelService.StopTiming(this);
            };
        }

        /// <summary>
        /// 注册视频显示监听
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void VideoShowChanged(object arg1, VideoShowChangedArg arg2)
        {
            // Device information comes from the shared VideoManagerViewModel returned by the
            // ViewModelLocator instance, not from this object.
            VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // Both options are disabled only when a scene and a current device exist and that
            // device is not a DVBCamera. A missing scene, a missing device or a DVBCamera all lead
            // to the else branch and enable them.
            if (vm.MainDeviceScene != null && vm.MainDeviceScene.CurrentDevice != null && vm.MainDeviceScene.CurrentDevice.DeviceType != Models.VideoManager.DeviceTypeEnum.DVBCamera)
            {
                this.IsCropEnabled = false;
                this.ImageSettingIsEnable = false;
            }
            else
            {
                this.IsCropEnabled = true;
                this.ImageSettingIsEnable = true;
            }
        }

        /// <summary>
        /// 注册语种
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each group's caption is set before UpdateOptionDisplayName refreshes the display
            // names in that group's option list.
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.UpdateOptionDisplayName(this.CroppingOptionModels);
            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);
            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);
            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            // Unlike the other captions, the name format caption comes from LanguageSetHelper
            // using App.SoftwareModel.NamedByText, not from a fixed key in the language package.
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);
            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];
            this.UpdateOptionDisplayName(this.OutputFormatOptionModels);

            // The start and stop timing captions reuse the video function start and stop keys.
            this.PhotoButtonText = LanguageHelper.CurrentPackage["Key_Navigation_Photo"];
            this.PhotoStartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.PhotoStopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
        }

        /// <summary>
        /// Cropping被选中
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            // Wraps this view model in an EventCommandParameter so the same service handler used
            // by the command also serves direct calls.
            PhotoNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = this });
        }

        /// <summary>
        /// 操作前做些什么
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // pageModels is not used. Only the service model and this view model reach the
            // service, and its result is returned unchanged.
            return PhotoNavigationViewModelService.BeforeCapture(service, this);
        }

        /// <summary>
        /// 处理过程中的干预操作
        /// </summary>
        /// <returns></returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // As with BeforeCapture, the page list is ignored and the service decides the return
            // value.
            return PhotoNavigationViewModelService.CaptureM(serviceModel, this);
        }

        /// <summary>
        /// 扫描后需要做什么
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Post-capture work is handled entirely by the service for this view model. The page
            // list is not passed on.
            PhotoNavigationViewModelService.AfterCapture(serviceModel, this);
        }

        /// <summary>
        /// Start
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // The view model passed in, not this one, is what the service starts timing on.
            PhotoNavigationViewModelService.PhotoStartTiming(baseVm);
        }

        /// <summary>
        /// Stop
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // Like Start, this stops timing on the passed view model through the service.
            PhotoNavigationViewModelService.PhotoStopTiming(baseVm);
        }

        /// <summary>
        /// 更新导航栏参数
        /// </summary>
        /// <param name="navigationValuesModel"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            // Timing is matched by comparing each option's TimingMode text with the stored string.
            // A string that names no option's TimingMode leaves Timing null.
            this.NavigationParameter.Timing = this.TimingOptionModels.FirstOrDefault(s => s.TimingMode.ToString() == navigationValuesModel.Timing);
            // Set after the base call, so this value replaces anything the base update put there.
            this.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;
        }

        /// <summary>
        /// 更新导航栏参数
        /// </summary>
        /// <param name="srcVm"></param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);
            // The GUID is copied as well, so this view model takes on the source's identity along
            // with its parameters.
            this.GUID = srcVm.GUID;
            // If srcVm is not a PhotoNavigationViewModel or has no Timing, Timing becomes null.
            PhotoNavigationViewModel srcPhotoVm = srcVm as PhotoNavigationViewModel;
            var srcTiming = srcPhotoVm == null ? null : srcPhotoVm.NavigationParameter.Timing;
            // Matching on TimingMode makes Timing refer to an option object from this instance's
            // own TimingOptionModels rather than the source's.
            this.NavigationParameter.Timing = srcTiming == null ? null : this.TimingOptionModels.FirstOrDefault(s => s.TimingMode == srcTiming.TimingMode);
            this.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;
        }
        #endregion
    }
}
