/*
 * A video-recording navigation bar view model: it exposes bindable start and stop visibility,
 * button captions, audio options, a TimeSpan and a volume, and leaves recording work to the static
 * VideoNavigationViewModelService. It implements IVideo through Start(NavigationEnum,
 * NavigationParameterModel) and Stop(). The BaseNavigationViewModel overrides Start and Stop route
 * to the same service calls for this instance. The capture hooks do no service work: BeforeCapture
 * returns false, CaptureM returns true and AfterCapture is empty. Both UpdateNavigationParameter
 * overloads apply the base update and then force video-capture resolution, no cropping and
 * multiple-scan mode. Commands and two EventAggregator subscriptions set up in InitializedCommand
 * connect the UI and global events to starting and stopping.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Through IVideo, other code can start or stop recording without going through the navigation
    /// commands.
    /// </summary>
    public class VideoNavigationViewModel : BaseNavigationViewModel, IVideo
    {
        #region attribute

        /// <summary>
        /// StartVideoCommand
        /// </summary>
        public ICommand StartVideoCommand { get; set; }

        /// <summary>
        /// StopVideoCommand
        /// </summary>
        public ICommand StopVideoCommand { get; set; }

        /// <summary>
        /// StartVideoVisibility
        /// </summary>
        public Visibility StartVideoVisibility
        {
            get { return this.startVideoVisibility; }
            set
            {
                this.startVideoVisibility = value;
                RaisePropertyChanged("StartVideoVisibility");
            }
        }

        /// <summary>
        /// No initializer, so this takes the enum's default, Visibility.Visible, and the start
        /// button shows while stop starts collapsed.
        /// </summary>
        private Visibility startVideoVisibility;

        /// <summary>
        /// StopVideoVisibility
        /// </summary>
        public Visibility StopVideoVisibility
        {
            get { return this.stopVideoVisibility; }
            set
            {
                this.stopVideoVisibility = value;
                RaisePropertyChanged("StopVideoVisibility");
            }
        }

        private Visibility stopVideoVisibility = Visibility.Collapsed;

        /// <summary>
        /// VideoButtonText
        /// </summary>
        public string VideoButtonText
        {
            get { return this.videoButtonText; }
            set
            {
                this.videoButtonText = value;
                RaisePropertyChanged("VideoButtonText");
            }
        }

        private string videoButtonText;

        /// <summary>
        /// StopVideoButtonText
        /// </summary>
        public string StopVideoButtonText
        {
            get { return this.stopVideoButtonText; }
            set
            {
                this.stopVideoButtonText = value;
                RaisePropertyChanged("StopVideoButtonText");
            }
        }

        private string stopVideoButtonText;

        /// <summary>
        /// 录制音频名称
        /// </summary>
        public string AudioName
        {
            get { return audioName; }
            set
            {
                audioName = value;
                RaisePropertyChanged("AudioName");
            }
        }

        private string audioName;

        /// <summary>
        /// 带引用的模型
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BaseOptionModel> AudioOptionModels
        {
            get { return audioOptionModels; }
            set
            {
                audioOptionModels = value;
                RaisePropertyChanged("AudioOptionModels");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<BaseOptionModel> audioOptionModels;

        /// <summary>
        /// 语音
        /// </summary>
        public BaseOptionModel SelectAudio
        {
            get { return selectAudio; }
            set
            {
                selectAudio = value;
                RaisePropertyChanged("SelectAudio");
            }
        }

        private BaseOptionModel selectAudio;

        /// <summary>
        /// rendering 时间span
        /// </summary>
        public TimeSpan TimeSpan
        {
            get { return timeSpan; }
            set
            {
                timeSpan = value;
                RaisePropertyChanged("TimeSpan");
            }
        }

        /// <summary>
        /// Starts at the zero TimeSpan, which is what default(TimeSpan) gives.
        /// </summary>
        private TimeSpan timeSpan = default(TimeSpan);

        /// <summary>
        /// 音量
        /// </summary>
        public double Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                RaisePropertyChanged("Volume");
            }
        }

        /// <summary>
        /// Volume starts at 0.0 until something assigns it.
        /// </summary>
        private double volume;

        /// <summary>
        /// 开始video 的UI
        /// </summary>
        public Visibility StartedUI
        {
            get { return startedUI; }
            set
            {
                startedUI = value;
                RaisePropertyChanged("StartedUI");
            }
        }

        public bool IsBeingSaved
        {
            get
            {
                return isBeingSaved;
            }
            set
            {
                isBeingSaved = value;
                RaisePropertyChanged("IsBeingSaved");
            }
        }

        #endregion

        /// <summary>
        /// Hidden rather than Collapsed, so in WPF the started UI keeps its layout space while
        /// invisible.
        /// </summary>
        private System.Windows.Visibility startedUI = System.Windows.Visibility.Hidden;

        /// <summary>
        /// Worker, WorkerCalcel and IsCanStop are plain public fields, so unlike the properties
        /// above they raise no change notification for bindings.
        /// </summary>
        public BackgroundWorker Worker = null;

        public bool WorkerCalcel = false;

        public bool IsCanStop = true;

        private bool isBeingSaved = false;

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Only model, effect, output format, prefix and name format are initialized here.
            // There are no timing or cropping lists, because UpdateNavigationParameter fixes
            // cropping and scan mode.
            VideoNavigationViewModelService.InitializedModel(this);
            VideoNavigationViewModelService.InitailizedEffect(this);
            VideoNavigationViewModelService.InitailizedOutputFormat(this);
            VideoNavigationViewModelService.InitailizedPrefix(this);
            VideoNavigationViewModelService.InitailizedNameFormat(this);
        }

        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            // The start and stop buttons each get a can-execute delegate from the service, so
            // their enabled state follows CanVideo and CanStopVideo.
            this.StartVideoCommand = new DelegateCommand<object>
                (
                VideoNavigationViewModelService.StartVideo,
                VideoNavigationViewModelService.CanVideo
                );
            this.StopVideoCommand = new DelegateCommand<object>
                (
                VideoNavigationViewModelService.StopVideo,
                VideoNavigationViewModelService.CanStopVideo
                );

            // Sender and arguments are ignored, so any auto-capture timing state change stops
            // recording on this instance.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Event += (s, e) =>
            {
                VideoNavigationViewModelService.StopVideo(this);
            };

            // 文件夹空间不足时关闭录制的事件监听
            EventAggregator<FolderTooSmallEventArg>.Instance.Event += VideoNavigationViewModelService.FolderTooSmall;
        }

        /// <summary>
        /// 注册语种
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // These captions fill inherited properties. The scan, rotate and edge-fix caption
            // strings are set here even though this class fills none of their option lists.
            this.AutoRotateText = LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            this.ScanName = LanguageHelper.CurrentPackage["Key_ScanMode"];
            this.VideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONRECORDTKEY"];
            this.StopVideoButtonText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            this.AudioName = LanguageHelper.CurrentPackage["Key_VideoNavigation_Audio"];
            this.ImageSettingName = LanguageHelper.CurrentPackage["Key_ImageSettings"];
            this.UpdateOptionDisplayName(this.ImageSettingOptionModels);
            this.PrefixName = LanguageHelper.CurrentPackage["Key_Prefix"];
            this.PrefixToolTip = LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            this.NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            this.UpdateOptionDisplayName(this.NameFormatOptionModels);
            this.OutputFormatName = LanguageHelper.CurrentPackage["Key_OutputFormat"];

            // Output format names are filled inline rather than with UpdateOptionDisplayName. A
            // null or empty DisplayKey falls back to the OutputFormatMode enum name, and any other
            // key is looked up in the language package.
            foreach (var model in this.OutputFormatOptionModels)
            {
                if (!string.IsNullOrEmpty(model.DisplayKey))
                {
                    model.DisplayName = LanguageHelper.CurrentPackage[model.DisplayKey];
                }
                else
                {
                    model.DisplayName = model.OutputFormatMode.ToString();
                }
            }

        }

        /// <summary>
        /// 左側Navigation中開始視頻
        /// 这个是开始按钮
        /// </summary>
        /// <param name="navigaionEunm"></param>
        /// <param name="navigationParameter"></param>
        public void Start(NavigationEnum navigaionEunm, NavigationParameterModel navigationParameter)
        {
            // This is the IVideo entry point. The navigation kind and parameters come from the
            // caller, not from this view model's own NavigationParameter.
            VideoNavigationViewModelService.Start(this, navigaionEunm, navigationParameter);
        }

        public void Stop()
        {
            // Stopping goes through the same StopVideo handler used by the stop command and the
            // auto-capture event.
            VideoNavigationViewModelService.StopVideo(this);
        }

        /// <summary>
        /// Start
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            // Navigation and parameters are read from baseVm, but the service always records with
            // this instance as the view model.
            VideoNavigationViewModelService.Start(this, baseVm.Navigation, baseVm.NavigationParameter);
        }

        /// <summary>
        /// Stop
        /// </summary>
        /// <param name="baseVm"></param>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            // baseVm is ignored, and this instance's recording is stopped.
            this.Stop();
        }

        /// <summary>
        /// 操作前做些什么
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            // Returns false unconditionally, with no service call and no use of the service model
            // or pages.
            return false;
        }

        /// <summary>
        /// 干预操作
        /// </summary>
        /// <returns></returns>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            // Returns true unconditionally. The page list and service model are untouched.
            return true;
        }
        /// <summary>
        /// 扫描后需要做什么
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {

        }

        /// <summary>
        /// 更新导航栏参数
        /// </summary>
        /// <param name="navigationValuesModel"></param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            base.UpdateNavigationParameter(navigationValuesModel);
            // Each call replaces Cropping and Scan with new models, so whatever the stored values
            // held for them is discarded in favour of no cropping and multiple scan.
            this.NavigationParameter.ResolutionType = Enums.NavigationBar.ResolutionTypeEnum.VideoCapture;
            this.NavigationParameter.Cropping = new CroppingOptionModel()
            {
                CroppingMode = Enums.CroppingEnum.None
            };
            this.NavigationParameter.Scan = new ScanOptionModel()
            {
                ScanMode = Enums.ScanEnum.Multiple
            };
        }

        /// <summary>
        /// 更新导航栏参数
        /// </summary>
        /// <param name="srcVm"></param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            base.UpdateNavigationParameter(srcVm);
            // The GUID is copied along with the base parameters. After that the same forced
            // resolution, cropping and scan values as the other overload are applied.
            this.GUID = srcVm.GUID;
            this.NavigationParameter.ResolutionType = Enums.NavigationBar.ResolutionTypeEnum.VideoCapture;
            this.NavigationParameter.Cropping = new CroppingOptionModel()
            {
                CroppingMode = Enums.CroppingEnum.None
            };

            this.NavigationParameter.Scan = new ScanOptionModel()
            {
                ScanMode = Enums.ScanEnum.Multiple
            };
        }

    }
}
