using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Visualizer;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The visualizer layout of the main window: the visualizer panel, its settings, title bar and
    /// white-board panel. Each part is made the first time it is read, after the main view model
    /// exists, because they read it through the locator.
    /// </summary>
    public class VisualMainViewModel : BaseViewModel
    {
        #region Fields

        private VisualizerViewModel visualizerViewModel;
        private VisualizerSetViewModel setViewModel;
        private TitleBarViewModel titleBarViewModel;
        private WhiteBorderPanelViewModel whiteBorderPanelViewModel;
        private Visibility headerVisible = Visibility.Visible;
        private Visibility headerGridVisible = Visibility.Visible;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The visualizer panel.
        /// </summary>
        public VisualizerViewModel VisualizerViewModel
        {
            get { return visualizerViewModel ?? (visualizerViewModel = new VisualizerViewModel()); }
        }

        /// <summary>
        /// The visualizer's settings.
        /// </summary>
        public VisualizerSetViewModel SetViewModel
        {
            get { return setViewModel ?? (setViewModel = new VisualizerSetViewModel()); }
        }

        /// <summary>
        /// The visualizer's title bar.
        /// </summary>
        public TitleBarViewModel TitleBarViewModel
        {
            get { return titleBarViewModel ?? (titleBarViewModel = new TitleBarViewModel()); }
        }

        /// <summary>
        /// The white-board panel.
        /// </summary>
        public WhiteBorderPanelViewModel WhiteBorderPanelViewModel
        {
            get { return whiteBorderPanelViewModel ?? (whiteBorderPanelViewModel = new WhiteBorderPanelViewModel()); }
        }

        /// <summary>
        /// The visualizer page of the navigation list.
        /// </summary>
        public VisualizerNavigationViewModel NavigationViewModel
        {
            get { return ViewModelLocator.GetInstance().VisualizerNavigationViewModel; }
        }

        /// <summary>
        /// The header; hidden in full screen and while a board is drawn.
        /// </summary>
        public Visibility HeaderVisible
        {
            get { return headerVisible; }
            set
            {
                headerVisible = value;
                RaisePropertyChanged("HeaderVisible");
            }
        }

        /// <summary>
        /// The grid of the header's buttons.
        /// </summary>
        public Visibility HeaderGridVisible
        {
            get { return headerGridVisible; }
            set
            {
                headerGridVisible = value;
                RaisePropertyChanged("HeaderGridVisible");
            }
        }

        public ICommand DragEnterCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            DragEnterCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.DragEnter);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Keeps every setting on exit: the sub camera, the visualizer's camera, the language, the
        /// pages and the settings dialog, then saves them.
        /// </summary>
        public void WriteLastsetting()
        {
            ViewModelLocator.GetInstance().SmallVideoSetViewModel.WriteLastsetting();
            DeviceListOps.Instance.WriteLastsetting();
            MainViewModelService.WriteLastSettings();
        }

        #endregion Methods
    }
}
