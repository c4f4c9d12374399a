/*
 * Holds the OCR window toolbar's bindable state and commands. Each command hands its
 * EventCommandParameter to a static handler of OCRToolBarViewModelService. ToolBarParameter
 * carries the toggle and watermark state. The caption strings come from the current language
 * package. The options pane's export reads ToolBarParameter.Watermark from this instance through
 * the ViewModelLocator when it runs, so the model held at that moment is what gets stamped.
 * Commands stay null until InitializedCommand assigns them, and captions stay null until
 * RegisterLanguageHandle runs.
 */
using SoltaRix.Models.Navigation;
using SoltaRix.OCR.ViewModels.Services;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The toolbar of the OCR window: rotate, zoom, fit, watermark, rectangle recognition and
    /// manual cropping; every action is handled by OCRToolBarViewModelService.
    /// </summary>
    public class OCRToolBarViewModel : BaseViewModel
    {
        #region attribute

        /// <summary>
        /// Rectangle recognition has two commands, one for each state of its toggle, and each is
        /// routed to its own service handler.
        /// </summary>
        public ICommand RectRecogCheckedCommand { get; set; }
        public ICommand RectRecogUnCheckedCommand { get; set; }
        public ICommand LeftRotateCommand { get; set; }
        public ICommand RightRotateCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public ICommand ZoomInCommand { get; set; }
        public ICommand OriginalCommand { get; set; }
        public ICommand WatermarkConfigCommand { get; set; }
        public ICommand DetectCustomCommand { get; set; }
        public ICommand FullScreenCommand { get; set; }

        /// <summary>
        /// The model is created inline, so it is not null before anything assigns it. Replacing it
        /// swaps the state the export reads: the export takes the watermark from this property at
        /// export time and passes no watermark parameter when Watermark is null.
        /// </summary>
        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();
        /// <summary>
        /// State of the toggles and the watermark of the OCR toolbar.
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter = value;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        /// <summary>
        /// Starts as Visible. The property only stores and announces the value, so the code that
        /// assigns it decides when the fit button shows.
        /// </summary>
        private Visibility fitScreenVisibility = Visibility.Visible;
        /// <summary>
        /// The fit button is shown while the picture is at its own size.
        /// </summary>
        public Visibility FitScreenVisibility
        {
            get { return fitScreenVisibility; }
            set
            {
                fitScreenVisibility = value;
                RaisePropertyChanged("FitScreenVisibility");
            }
        }

        /// <summary>
        /// Each caption setter raises PropertyChanged with a literal name. That name has to match
        /// the property name exactly, or bound controls will not refresh when the text is
        /// reassigned.
        /// </summary>
        private string leftRotateText;
        public string LeftRotateText
        {
            get { return leftRotateText; }
            set { leftRotateText = value; RaisePropertyChanged("LeftRotateText"); }
        }

        private string rightRotateText;
        public string RightRotateText
        {
            get { return rightRotateText; }
            set { rightRotateText = value; RaisePropertyChanged("RightRotateText"); }
        }

        private string zoomInText;
        public string ZoomInText
        {
            get { return zoomInText; }
            set { zoomInText = value; RaisePropertyChanged("ZoomInText"); }
        }

        private string zoomOutText;
        public string ZoomOutText
        {
            get { return zoomOutText; }
            set { zoomOutText = value; RaisePropertyChanged("ZoomOutText"); }
        }

        private string fitScreenText;
        public string FitScreenText
        {
            get { return fitScreenText; }
            set { fitScreenText = value; RaisePropertyChanged("FitScreenText"); }
        }

        private string manualCroppingText;
        public string ManualCroppingText
        {
            get { return manualCroppingText; }
            set { manualCroppingText = value; RaisePropertyChanged("ManualCroppingText"); }
        }

        private string watermarkText;
        public string WatermarkText
        {
            get { return watermarkText; }
            set { watermarkText = value; RaisePropertyChanged("WatermarkText"); }
        }

        private string fullScreenText;
        public string FullScreenText
        {
            get { return fullScreenText; }
            set { fullScreenText = value; RaisePropertyChanged("FullScreenText"); }
        }

        #endregion

        #region method

        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// Handlers receive the event data typed as EventCommandParameter. None of these commands
        /// has a can-execute check, unlike the main window's CloseCommand, which uses
        /// CanExcuteWindowCommand.
        /// </summary>
        protected override void InitializedCommand()
        {
            RectRecogCheckedCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RectRecogChecked);
            RectRecogUnCheckedCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RectRecogUnChecked);
            LeftRotateCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.LeftRotate);
            RightRotateCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.RightRotate);
            ZoomOutCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.ZoomOut);
            ZoomInCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.ZoomIn);
            OriginalCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.Original);
            WatermarkConfigCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.WatermarkConfig);
            DetectCustomCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.DetectCustom);
            FullScreenCommand = new DelegateCommand<EventCommandParameter>(OCRToolBarViewModelService.FullScreen);
        }

        /// <summary>
        /// Each caption is read from the package that is current at call time, so calling this
        /// again re-reads all eight captions in one pass.
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            LeftRotateText = LanguageHelper.CurrentPackage["LEFTROTATEKEY"];
            RightRotateText = LanguageHelper.CurrentPackage["RIGHTROTATEKEY"];
            ZoomInText = LanguageHelper.CurrentPackage["ZOOMINKEY"];
            ZoomOutText = LanguageHelper.CurrentPackage["ZOOMOUTKEY"];
            FitScreenText = LanguageHelper.CurrentPackage["OPTIMALKEY"];
            ManualCroppingText = LanguageHelper.CurrentPackage["CUTMANUALKEY"];
            WatermarkText = LanguageHelper.CurrentPackage["Key_WaterMark"];
            FullScreenText = LanguageHelper.CurrentPackage["Key_FullScreen"];
        }

        #endregion
    }
}
