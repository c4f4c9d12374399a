using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Side-panel view model for book scanning: each shot is a two-page spread split into left and
    /// right pages, or a single cover page in cover mode. The work is done by
    /// BookNavigtionViewModelService, which reaches this instance through the locator.
    /// </summary>
    public class BookNavigationViewModel : BaseNavigationViewModel, IDeleteImageFromWaitProcessList
    {
        #region member

        /// <summary>
        /// Worker that splits and processes the queued spreads and covers.
        /// </summary>
        public BackgroundWorker ImageProcessThread = null;

        /// <summary>
        /// Hides the image-setting tip a few seconds after a processed spread showed it.
        /// </summary>
        public DispatcherTimer ImageSettingTimer = null;

        #endregion

        #region attribute

        #region command

        /// <summary>
        /// 拍照Command
        /// </summary>
        public ICommand PhotoCommand { get; set; }

        /// <summary>
        /// 开始定时拍照Command
        /// </summary>
        public ICommand StartAutoCaptureCommand { get; set; }

        /// <summary>
        /// 停止定时拍照Command
        /// </summary>
        public ICommand StopAutoCaptureCommand { get; set; }

        /// <summary>
        /// 导出Command
        /// </summary>
        public ICommand ExportCommand { get; set; }

        /// <summary>
        /// 切割被修改
        /// </summary>
        public ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// 输出格式被修改
        /// </summary>
        public ICommand OutputFormatChangedCommand { get; set; }

        /// <summary>
        /// 识别语言被修改
        /// </summary>
        public ICommand OutPutLanguageChangedCommand { get; set; }

        /// <summary>
        /// 定时被修改
        /// </summary>
        public ICommand SelectedTimingChangedCommand { get; set; }

        /// <summary>
        /// 去手指被修改
        /// </summary>
        public ICommand RemoveFingerChangedCommand { get; set; }

        /// <summary>
        /// 页面加载
        /// </summary>
        public ICommand LoadedCommand { get; set; }

        /// <summary>
        /// 播放教程
        /// </summary>
        public ICommand PlayVideoCommand { get; set; }

        #endregion

        #region property

        private ExportType exportType;
        /// <summary>
        /// How the spreads are exported (combined, split, odd or even pages...).
        /// </summary>
        public ExportType ExportType
        {
            get { return exportType; }
            set
            {
                exportType = value;
                RaisePropertyChanged("ExportType");
            }
        }

        private BookPageType pageType;
        /// <summary>
        /// The cover being captured in cover mode.
        /// </summary>
        public BookPageType PageType
        {
            get { return pageType; }
            set
            {
                pageType = value;
                RaisePropertyChanged("PageType");
            }
        }

        private ObservableCollection<TimingOptionModel> timingOptionModels;
        /// <summary>
        /// Timing choices.
        /// </summary>
        public ObservableCollection<TimingOptionModel> TimingOptionModels
        {
            get { return timingOptionModels; }
            set
            {
                timingOptionModels = value;
                RaisePropertyChanged("TimingOptionModels");
            }
        }

        private Visibility bookCaptureVisibility = Visibility.Visible;
        /// <summary>
        /// The capture button (manual timing, cover mode).
        /// </summary>
        public Visibility BookCaptureVisibility
        {
            get { return bookCaptureVisibility; }
            set
            {
                bookCaptureVisibility = value;
                RaisePropertyChanged("BookCaptureVisibility");
            }
        }

        private Visibility bookTimingVisibility = Visibility.Collapsed;
        /// <summary>
        /// The timing buttons.
        /// </summary>
        public Visibility BookTimingVisibility
        {
            get { return bookTimingVisibility; }
            set
            {
                bookTimingVisibility = value;
                RaisePropertyChanged("BookTimingVisibility");
            }
        }

        private bool bookStartTimingIsEnable = true;
        /// <summary>
        /// The start-timing button is shown.
        /// </summary>
        public bool BookStartTimingIsEnable
        {
            get { return bookStartTimingIsEnable; }
            set
            {
                bookStartTimingIsEnable = value;
                RaisePropertyChanged("BookStartTimingIsEnable");
            }
        }

        private bool bookStopTimingIsEnable = false;
        /// <summary>
        /// The stop-timing button is shown.
        /// </summary>
        public bool BookStopTimingIsEnable
        {
            get { return bookStopTimingIsEnable; }
            set
            {
                bookStopTimingIsEnable = value;
                RaisePropertyChanged("BookStopTimingIsEnable");
            }
        }

        private bool stopButtonIsEnable = true;
        /// <summary>
        /// The stop-timing button can be pressed (not while the device stops).
        /// </summary>
        public bool StopButtonIsEnable
        {
            get { return stopButtonIsEnable; }
            set
            {
                stopButtonIsEnable = value;
                StopTimingButtonIsEnable = value;
                RaisePropertyChanged("StopButtonIsEnable");
            }
        }

        private bool captureButtonIsEnabled = true;
        /// <summary>
        /// The capture button is free (false while a shot is taken).
        /// </summary>
        public bool CaptureButtonIsEnabled
        {
            get { return captureButtonIsEnabled; }
            set
            {
                captureButtonIsEnabled = value;
                RaisePropertyChanged("CaptureButtonIsEnabled");
            }
        }

        private bool croppingIsEnabled = true;
        /// <summary>
        /// Cropping can be changed (only while no spread is captured).
        /// </summary>
        public bool CroppingIsEnabled
        {
            get { return croppingIsEnabled; }
            set
            {
                croppingIsEnabled = value;
                RaisePropertyChanged("CroppingIsEnabled");
            }
        }

        private bool isEnableCrop = true;
        /// <summary>
        /// Manual book cropping can be used (not in cover mode).
        /// </summary>
        public bool IsEnableCrop
        {
            get { return isEnableCrop; }
            set
            {
                isEnableCrop = value;
                RaisePropertyChanged("IsEnableCrop");
            }
        }

        private bool timingIsEnable = true;
        /// <summary>
        /// Timing can be changed.
        /// </summary>
        public bool TimingIsEnable
        {
            get { return timingIsEnable; }
            set
            {
                timingIsEnable = value;
                RaisePropertyChanged("TimingIsEnable");
            }
        }

        private bool removeFingerIsEnable = true;
        /// <summary>
        /// Finger removal can be changed.
        /// </summary>
        public bool RemoveFingerIsEnable
        {
            get { return removeFingerIsEnable; }
            set
            {
                removeFingerIsEnable = value;
                RaisePropertyChanged("RemoveFingerIsEnable");
            }
        }

        private bool imageSettingIsEnable = true;
        /// <summary>
        /// The image setting can be changed.
        /// </summary>
        public bool ImageSettingIsEnable
        {
            get { return imageSettingIsEnable; }
            set
            {
                imageSettingIsEnable = value;
                RaisePropertyChanged("ImageSettingIsEnable");
            }
        }

        private bool languageIsEnable = true;
        /// <summary>
        /// The recognition language can be changed (text and speech output).
        /// </summary>
        public bool LanguageIsEnable
        {
            get { return languageIsEnable; }
            set
            {
                languageIsEnable = value;
                RaisePropertyChanged("LanguageIsEnable");
            }
        }

        private string croppingName;
        /// <summary>
        /// Caption of the book mode choice.
        /// </summary>
        public string CroppingName
        {
            get { return croppingName; }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        private string timingName;
        /// <summary>
        /// Caption of the timing choice.
        /// </summary>
        public string TimingName
        {
            get { return timingName; }
            set
            {
                timingName = value;
                RaisePropertyChanged("TimingName");
            }
        }

        private string languageName;
        /// <summary>
        /// Caption of the language choice.
        /// </summary>
        public string LanguageName
        {
            get { return languageName; }
            set
            {
                languageName = value;
                RaisePropertyChanged("LanguageName");
            }
        }

        private string removeFingerText;
        /// <summary>
        /// Caption of the finger removal check box.
        /// </summary>
        public string RemoveFingerText
        {
            get { return removeFingerText; }
            set
            {
                removeFingerText = value;
                RaisePropertyChanged("RemoveFingerText");
            }
        }

        private string photoButtonText;
        /// <summary>
        /// Capture button text.
        /// </summary>
        public string PhotoButtonText
        {
            get { return photoButtonText; }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }

        private string startTimingText;
        /// <summary>
        /// Start-timing button text.
        /// </summary>
        public string StartTimingText
        {
            get { return startTimingText; }
            set
            {
                startTimingText = value;
                RaisePropertyChanged("StartTimingText");
            }
        }

        private string stopTimingText;
        /// <summary>
        /// Stop-timing button text.
        /// </summary>
        public string StopTimingText
        {
            get { return stopTimingText; }
            set
            {
                stopTimingText = value;
                RaisePropertyChanged("StopTimingText");
            }
        }

        private string exportText;
        /// <summary>
        /// Export button text.
        /// </summary>
        public string ExportText
        {
            get { return exportText; }
            set
            {
                exportText = value;
                RaisePropertyChanged("ExportText");
            }
        }

        #endregion

        #endregion

        #region method

        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            BookNavigtionViewModelService.InitializedModel(this);
            BookNavigtionViewModelService.InitializedCropping(this);
            BookNavigtionViewModelService.InitializedTiming(this);
            BookNavigtionViewModelService.InitailizedImageSetting(this);
            // The languages must exist before the output format, which enables or disables them.
            BookNavigtionViewModelService.InitailizedLanguageOption(this);
            BookNavigtionViewModelService.InitailizedOutputFormat(this);
            BookNavigtionViewModelService.InitailizedNameFormat(this);
            BookNavigtionViewModelService.InitailizedPrefix(this);
            BookNavigtionViewModelService.InitailizedRemoveFinger(this);
            BookNavigtionViewModelService.InitailizedEdgeRestore(this);

            this.ImageSettingTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(3) };
            this.ImageSettingTimer.Tick += (s, e) =>
            {
                this.ImageSettingTimer.Stop();
                ViewModelLocator.GetInstance().VideoViewModel.ImageSettingTipIsOpen = false;
            };
            this.GroupTypes.Add(NavigationGroupType.BookScan);
        }

        /// <summary>
        /// 初始化Command
        /// </summary>
        protected override void InitializedCommand()
        {
            this.PhotoCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Photo, BookNavigtionViewModelService.CanPhoto);
            this.StartAutoCaptureCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.StartAutoCapture, BookNavigtionViewModelService.CanBeginDrawing);
            this.StopAutoCaptureCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.StopAutoCapture, BookNavigtionViewModelService.CanStop);
            this.ExportCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Export, BookNavigtionViewModelService.CanExport);
            this.SelectedCroppingChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.SelectedCroppingChanged);
            this.OutputFormatChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.OutputFormatChanged);
            this.OutPutLanguageChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.OutPutLanguageChanged);
            this.SelectedTimingChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.SelectedTimingChanged);
            this.RemoveFingerChangedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.RemoveFingerChanged);
            this.LoadedCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.Loaded);
            this.PlayVideoCommand = new DelegateCommand<EventCommandParameter>(BookNavigtionViewModelService.PlayVideo);

            // Cover mode and the export dialog's choice come as events.
            EventAggregator<BookCaptureModeChangedEventArg>.Instance.Event += BookNavigtionViewModelService.BookCaptureMode;
            EventAggregator<ExitBookCoverModelEventArg>.Instance.Event += (sender, e) =>
                BookNavigtionViewModelService.BookCaptureMode(sender, new BookCaptureModeChangedEventArg { BookCaptureMode = BookCaptureModeEnum.Normal });
            EventAggregator<BookExportTypeEventArg>.Instance.Event += BookNavigtionViewModelService.BookExport;
        }

        /// <summary>
        /// 注册语种
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            base.RegisterLanguageHandle();
            this.CroppingName = LanguageHelper.CurrentPackage["Key_Cropping"];
            this.TimingName = LanguageHelper.CurrentPackage["Key_Timing"];
            this.UpdateOptionDisplayName(this.TimingOptionModels);
            // The languages are named by the OCR engine and are not translated.
            this.LanguageName = LanguageHelper.CurrentPackage["Key_Language"];
            this.RemoveFingerText = LanguageHelper.CurrentPackage["FINGERCOVERKEY"];
            this.EdgeRestoreText = LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            this.PhotoButtonText = LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
            this.StartTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTARTKEY"];
            this.StopTimingText = LanguageHelper.CurrentPackage["VIDEOFUNCTIONSTOPKEY"];
            this.ExportText = LanguageHelper.CurrentPackage["Key_ExportSetting_Export"];
        }

        /// <summary>
        /// Cropping被选中
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            BookNavigtionViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = this });
        }

        /// <summary>
        /// 拍照前: a spread, or a cover in cover mode.
        /// </summary>
        public override bool BeforeCapture(ServiceModel service, List<BasePageModel> pageModels)
        {
            if (NavigationParameter.BookCaptureMode == BookCaptureModeEnum.Cover)
                return BookNavigtionViewModelService.CoverBeforeCapture(service);
            return BookNavigtionViewModelService.BeforeCapture(service);
        }

        /// <summary>
        /// 拍照
        /// </summary>
        public override bool CaptureM(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            return BookNavigtionViewModelService.CaptureM(serviceModel);
        }

        /// <summary>
        /// 拍照后
        /// </summary>
        public override void AfterCapture(ServiceModel serviceModel, List<BasePageModel> pageModels)
        {
            if (NavigationParameter.BookCaptureMode == BookCaptureModeEnum.Cover)
            {
                BookNavigtionViewModelService.CoverAfterCapture(serviceModel);
                return;
            }
            if (serviceModel == null)
            {
                // The spread announced in BeforeCapture gets no picture; the buttons come back.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.CaptureButtonIsEnabled = true;
                    CommandManager.InvalidateRequerySuggested();
                }));
                return;
            }
            BookNavigtionViewModelService.AfterCapture(serviceModel);
        }

        /// <summary>
        /// Start: the timed capture of the book page.
        /// </summary>
        public override void Start(BaseNavigationViewModel baseVm)
        {
            BookNavigtionViewModelService.StartAutoCapture(null);
        }

        /// <summary>
        /// Stop
        /// </summary>
        public override void Stop(BaseNavigationViewModel baseVm)
        {
            BookNavigtionViewModelService.StopTiming();
        }

        /// <summary>
        /// Takes captures that were deleted from the strip out of the processing queue.
        /// </summary>
        public void DeleteImage(List<string> pathList)
        {
            BookNavigtionViewModelService.DeleteImageFormWaitProcess(pathList);
        }

        #endregion
    }
}
