using LanleVel.MVVM.Framework;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.ViewModels.Services;
using SoltaRix.Views.Visualizer;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.ToolBar
{
    /// <summary>
    /// The visualizer's title bar: its tabs (camera, split screen, white board), the settings
    /// window and the window buttons.
    /// </summary>
    public class TitleBarViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// The visualizer page of each tab, in tab order.
        /// </summary>
        private static readonly VPNavigationEnum[] tabs = { VPNavigationEnum.Visualizer, VPNavigationEnum.SplitScreen, VPNavigationEnum.Whiteboard };

        private int nVIndex;
        private bool minSizeDisabled;
        private bool maxSizeDisabled;
        private bool normalSizeDisabled;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The tab chosen: 0 camera, 1 split screen, 2 white board. Choosing another one tells
        /// the visualizer which page to show.
        /// </summary>
        public int NVIndex
        {
            get { return nVIndex; }
            set
            {
                if (nVIndex == value || value < 0 || value >= tabs.Length)
                    return;
                int preIndex = nVIndex;
                nVIndex = value;
                RaisePropertyChanged("NVIndex");
                EventAggregator<VPNavigationSelectedChangedArg>.Instance.Publish(this, new VPNavigationSelectedChangedArg
                {
                    NavigationEnum = tabs[value],
                    PreNavigationEum = tabs[preIndex]
                });
            }
        }

        /// <summary>
        /// Whether minimising is blocked (while the picture is frozen).
        /// </summary>
        public bool MinSizeDisabled
        {
            get { return minSizeDisabled; }
            set
            {
                minSizeDisabled = value;
                RaisePropertyChanged("MinSizeDisabled");
            }
        }

        /// <summary>
        /// Whether maximising is blocked.
        /// </summary>
        public bool MaxSizeDisabled
        {
            get { return maxSizeDisabled; }
            set
            {
                maxSizeDisabled = value;
                RaisePropertyChanged("MaxSizeDisabled");
            }
        }

        /// <summary>
        /// Whether restoring is blocked.
        /// </summary>
        public bool NormalSizeDisabled
        {
            get { return normalSizeDisabled; }
            set
            {
                normalSizeDisabled = value;
                RaisePropertyChanged("NormalSizeDisabled");
            }
        }

        public ICommand MinSizeCommand { get; set; }

        public ICommand MaxSizeCommand { get; set; }

        public ICommand CloseCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        public ICommand MouseMoveCommand { get; set; }

        public ICommand MouseLeftButtonUpCommand { get; set; }

        public ICommand SettingCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            MinSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MinSize, p => !MinSizeDisabled);
            MaxSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MaxSize, p => !MaxSizeDisabled && !NormalSizeDisabled);
            CloseCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Close);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonDown);
            MouseMoveCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseMove);
            MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonUp);
            SettingCommand = new DelegateCommand<EventCommandParameter>(OpenSetting);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Opens the visualizer's settings window over the window of the title bar.
        /// </summary>
        private void OpenSetting(EventCommandParameter parameter)
        {
            VisualizerSetting setting = new VisualizerSetting();
            setting.Owner = parameter.Parameter as Window;
            setting.ShowDialog();
        }

        #endregion Methods
    }
}
