using LanleVel.MVVM.Framework;
using SoltaRix.ViewModels.Services;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The main window's view model: the normal layout (MainViewModel), the visualizer layout
    /// (VisualMainViewModel) and the window's own events.
    /// </summary>
    public class CommonMainViewModel : BaseViewModel
    {
        #region Fields

        private MainViewModel mainViewModel;
        private VisualMainViewModel visualMainViewModel;
        private bool isMouseDown;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The normal layout: navigations, video, folder and temp files.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get { return mainViewModel; }
            set
            {
                mainViewModel = value;
                RaisePropertyChanged("MainViewModel");
            }
        }

        /// <summary>
        /// The visualizer layout.
        /// </summary>
        public VisualMainViewModel VisualMainViewModel
        {
            get { return visualMainViewModel; }
            set
            {
                visualMainViewModel = value;
                RaisePropertyChanged("VisualMainViewModel");
            }
        }

        /// <summary>
        /// Set while files are dragged from the folder list onto the video; the mouse-up clears it.
        /// </summary>
        public bool IsMouseDown
        {
            get { return isMouseDown; }
            set
            {
                isMouseDown = value;
                RaisePropertyChanged("IsMouseDown");
            }
        }

        public ICommand LoadedCommand { get; set; }

        public ICommand ClosingCommand { get; set; }

        public ICommand MouseLeftButtonUpCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            MainViewModel = new MainViewModel();
            VisualMainViewModel = new VisualMainViewModel();
        }

        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.Loaded);
            ClosingCommand = new DelegateCommand<EventCommandParameter>(Closing);
            MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(CommoMainViewModelService.MouseLeftButtonUp);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Closing the window runs the program's exit (stop timing, save the settings, release
        /// the devices), which ends the process; the window stays open until then.
        /// </summary>
        private void Closing(EventCommandParameter parameter)
        {
            ((System.ComponentModel.CancelEventArgs)parameter.EventArgs).Cancel = true;
            CommoMainViewModelService.Close(parameter);
        }

        #endregion Methods
    }
}
