using LanleVel.MVVM.Framework;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.StatusBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Models.Navigation;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace SoltaRix.ViewModels.VideoManager
{
    /// <summary>
    /// The video area of the main window: the main camera's picture with the current page's
    /// video and capture parameters, its scale and turn, the device state and the tip shown
    /// after an image type was recognised.
    /// </summary>
    public class VideoViewModel : BaseViewModel
    {
        #region Fields

        private VideoParameterModel videoParameter = new VideoParameterModel();
        private NavigationParameterModel navigationParameter;
        private Visibility a3Visible = Visibility.Collapsed;
        private Visibility a4Visible = Visibility.Collapsed;
        private double scale;
        private double rotate;
        private double originalWidth;
        private double originalHeight;
        private double? processValue;
        private VideoManagerStatus deviceStatus = VideoManagerStatus.Normal;
        private string imageSettingTipText;
        private bool imageSettingTipIsOpen;
        private DispatcherTimer imageSettingTipTimer;
        private Point figTransStart;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The devices.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel
        {
            get { return ViewModelLocator.GetInstance().VideoManagerViewModel; }
        }

        /// <summary>
        /// The current page's video parameters (preview size, cropping frames, picture mode).
        /// </summary>
        public VideoParameterModel VideoParameter
        {
            get { return videoParameter; }
            set
            {
                videoParameter = value;
                RaisePropertyChanged("VideoParameter");
            }
        }

        /// <summary>
        /// The current page's capture parameters.
        /// </summary>
        public NavigationParameterModel NavigationParameter
        {
            get { return navigationParameter; }
            set
            {
                navigationParameter = value;
                RaisePropertyChanged("NavigationParameter");
            }
        }

        /// <summary>
        /// The A3 picture of a double camera.
        /// </summary>
        public Visibility A3Visible
        {
            get { return a3Visible; }
            set
            {
                a3Visible = value;
                RaisePropertyChanged("A3Visible");
            }
        }

        /// <summary>
        /// The A4 picture of a double camera.
        /// </summary>
        public Visibility A4Visible
        {
            get { return a4Visible; }
            set
            {
                a4Visible = value;
                RaisePropertyChanged("A4Visible");
            }
        }

        /// <summary>
        /// Zoom of the picture; 0 fits it to the area.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                scale = value;
                RaisePropertyChanged("Scale");
                VideoViewModelService.ScaleChanged(this);
            }
        }

        /// <summary>
        /// Turn of the picture in degrees.
        /// </summary>
        public double Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                RaisePropertyChanged("Rotate");
                VideoViewModelService.RotateChanged(this);
            }
        }

        /// <summary>
        /// Width of the picture before zoom and turn.
        /// </summary>
        public double OriginalWidth
        {
            get { return originalWidth; }
            set
            {
                originalWidth = value;
                RaisePropertyChanged("OriginalWidth");
            }
        }

        /// <summary>
        /// Height of the picture before zoom and turn.
        /// </summary>
        public double OriginalHeight
        {
            get { return originalHeight; }
            set
            {
                originalHeight = value;
                RaisePropertyChanged("OriginalHeight");
            }
        }

        /// <summary>
        /// Progress of the capture being processed; null when none is.
        /// </summary>
        public double? ProcessValue
        {
            get { return processValue; }
            set
            {
                processValue = value;
                RaisePropertyChanged("ProcessValue");
            }
        }

        /// <summary>
        /// The camera's state: normal, none, only a sub camera, busy, changing resolution.
        /// </summary>
        public VideoManagerStatus DeviceStatus
        {
            get { return deviceStatus; }
            set
            {
                deviceStatus = value;
                RaisePropertyChanged("DeviceStatus");
            }
        }

        /// <summary>
        /// Text of the image-type tip.
        /// </summary>
        public string ImageSettingTipText
        {
            get { return imageSettingTipText; }
            set
            {
                imageSettingTipText = value;
                RaisePropertyChanged("ImageSettingTipText");
            }
        }

        /// <summary>
        /// Whether the image-type tip is shown.
        /// </summary>
        public bool ImageSettingTipIsOpen
        {
            get { return imageSettingTipIsOpen; }
            set
            {
                imageSettingTipIsOpen = value;
                RaisePropertyChanged("ImageSettingTipIsOpen");
            }
        }

        /// <summary>
        /// The left button going down and up over the picture: the translator page's word picking.
        /// </summary>
        public ICommand FigTransMouseDownCommand { get; set; }

        public ICommand FigTransMouseUpCommand { get; set; }

        /// <summary>
        /// The user drags a corner of the custom cropping frame.
        /// </summary>
        public ICommand CroppingCornerDragCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            // The tip closes itself three seconds after it opened.
            imageSettingTipTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            imageSettingTipTimer.Tick += (s, e) =>
            {
                imageSettingTipTimer.Stop();
                ImageSettingTipIsOpen = false;
            };
        }

        protected override void InitializedCommand()
        {
            CroppingCornerDragCommand = new DelegateCommand<EventCommandParameter>(p => VideoViewModelService.CroppingCornerDragged(p, this));
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += NavigationSelectionChanged;
            EventAggregator<VideoBeforeOptionEventArgs>.Instance.Event += (s, e) => DeviceStatus = e.Status;
            EventAggregator<VideoShowChangedArg>.Instance.Event += (s, e) =>
            {
                if (e.IsShow)
                    DeviceStatus = VideoManagerStatus.Normal;
            };
            EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Event += (s, e) => ProcessValue = e.ProcessValue;
            EventAggregator<StatusBarScaleChangedEventArgs>.Instance.Event += (s, e) => Scale = e.Scale;
            // A page's (or the book page's) cropping choice goes to the picture and the camera.
            EventAggregator<ManualCropingChangedEventArgs>.Instance.Event += (s, e) => VideoViewModelService.CroppingChanged(e.Cropping, this);
            EventAggregator<BookManualCropingChangedEventArgs>.Instance.Event += (s, e) => VideoViewModelService.CroppingChanged(e.Cropping, this);
            // The translator page's word picking: a click (Point) or a frame dragged (Area).
            EventAggregator<SelectWordTypeChangedEventArg>.Instance.Event += (s, e) => VideoParameter.SelectWordType = e.SelectWordType;
            FigTransMouseDownCommand = new DelegateCommand<EventCommandParameter>(p => figTransStart = ((MouseEventArgs)p.EventArgs).GetPosition((IInputElement)p.Parameter));
            FigTransMouseUpCommand = new DelegateCommand<EventCommandParameter>(p => VideoViewModelService.FigTrans(this, figTransStart,
                ((MouseEventArgs)p.EventArgs).GetPosition((IInputElement)p.Parameter), ((FrameworkElement)p.Parameter).RenderSize));
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// The video area takes the new page's own parameter objects.
        /// </summary>
        private void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            VideoParameter = e.VideoParameter;
            NavigationParameter = e.NavigationParameter;
            // The picture is turned as the new page turns its captures.
            Rotate = e.ToolBarParameter.Angle;
        }

        /// <summary>
        /// Sets the tip's text for an image type (-2 exposure not settled, -1 same picture as
        /// before, 9 touches the border, 10 and 11 exposure states, other values the recognised
        /// type) without showing it.
        /// </summary>
        public void SetImageSettingTipText(int type, bool isTextEnhancement)
        {
            string text = LanguageSetHelper.GetLanguage("Key_ImageSettingTip_" + type);
            if (isTextEnhancement)
                text += " " + LanguageSetHelper.GetLanguage("Key_ImageSettingTip_TextEnhancement");
            ImageSettingTipText = text;
        }

        /// <summary>
        /// Shows the tip for an image type for three seconds; callable from any thread.
        /// </summary>
        public void ShowImageSettingTipText(int type, bool isTextEnhancement = false)
        {
            SetImageSettingTipText(type, isTextEnhancement);
            ImageSettingTipIsOpen = true;
            ApplicationHelper.Invoke(() =>
            {
                imageSettingTipTimer.Stop();
                imageSettingTipTimer.Start();
            });
        }

        #endregion Methods
    }
}
