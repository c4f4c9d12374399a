using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.Visualizer;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The white-board panel of the visualizer: the mode (mouse, annotation, white board) and
    /// the board's pages. The visualizer draws the pages; this panel tells it what to do.
    /// </summary>
    public class WhiteBorderPanelViewModel : BaseViewModel
    {
        #region Fields

        private WhiteBorderStateEnum whiteBorderState = WhiteBorderStateEnum.Mouse;
        private bool disableSetWBState;
        private ObservableCollection<MWhiteBorder> whiteBorders = new ObservableCollection<MWhiteBorder>();
        private MWhiteBorder currentWhiteBorder;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The mode; a new mode is handed to the visualizer unless DisableSetWBState is set.
        /// </summary>
        public WhiteBorderStateEnum WhiteBorderState
        {
            get { return whiteBorderState; }
            set
            {
                whiteBorderState = value;
                RaisePropertyChanged("WhiteBorderState");
                if (!DisableSetWBState)
                {
                    EventAggregator<WBPanelStateChangedEventArg>.Instance.Publish(this, new WBPanelStateChangedEventArg { State = value });
                }
            }
        }

        /// <summary>
        /// Blocks mode changes while area recognition is shown.
        /// </summary>
        public bool DisableSetWBState
        {
            get { return disableSetWBState; }
            set
            {
                disableSetWBState = value;
                RaisePropertyChanged("DisableSetWBState");
            }
        }

        /// <summary>
        /// The board's pages, in the order the visualizer holds them.
        /// </summary>
        public ObservableCollection<MWhiteBorder> WhiteBorders
        {
            get { return whiteBorders; }
            set
            {
                whiteBorders = value;
                RaisePropertyChanged("WhiteBorders");
            }
        }

        /// <summary>
        /// The page shown.
        /// </summary>
        public MWhiteBorder CurrentWhiteBorder
        {
            get { return currentWhiteBorder; }
            set
            {
                currentWhiteBorder = value;
                RaisePropertyChanged("CurrentWhiteBorder");
            }
        }

        public ICommand StateCommand { get; set; }
        public ICommand AddWhitePageCommand { get; set; }
        public ICommand AddGridPageCommand { get; set; }
        public ICommand RemovePageCommand { get; set; }
        public ICommand SelectPageCommand { get; set; }
        public ICommand SavePageCommand { get; set; }
        public ICommand SaveAllCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            StateCommand = new DelegateCommand<string>(SetState);
            AddWhitePageCommand = new DelegateCommand<EventCommandParameter>(p => AddPage(Brushes.White));
            AddGridPageCommand = new DelegateCommand<EventCommandParameter>(p => AddPage(CreateGridBrush()));
            RemovePageCommand = new DelegateCommand<EventCommandParameter>(RemovePage);
            SelectPageCommand = new DelegateCommand<EventCommandParameter>(SelectPage);
            SavePageCommand = new DelegateCommand<EventCommandParameter>(SavePage);
            SaveAllCommand = new DelegateCommand<EventCommandParameter>(SaveAll);
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// Adds the model of a page the visualizer has just added, and shows it.
        /// </summary>
        public void AddOneWhiteBorderModel(Brush brush)
        {
            var page = new MWhiteBorder
            {
                Index = WhiteBorders.Count,
                CanvasBrush = brush,
                IsGridLine = brush is VisualBrush
            };
            WhiteBorders.Add(page);
            Select(page);
        }

        /// <summary>
        /// The mode named by the button (Mouse, Annotation or WhiteBorder).
        /// </summary>
        private void SetState(string state)
        {
            WhiteBorderStateEnum value;
            if (Enum.TryParse(state, out value))
                WhiteBorderState = value;
        }

        /// <summary>
        /// A new page on this background; the visualizer adds its canvas and shows it.
        /// </summary>
        private void AddPage(Brush brush)
        {
            EventAggregator<AddOneWhitePageEventArg>.Instance.Publish(this, new AddOneWhitePageEventArg
            {
                WhiteBackColor = brush,
                CurPage = WhiteBorders.Count
            });
            AddOneWhiteBorderModel(brush);
        }

        /// <summary>
        /// The grid-line background the visualizer's first page uses.
        /// </summary>
        private static Brush CreateGridBrush()
        {
            var image = new Image
            {
                Stretch = Stretch.None,
                Source = Application.Current.Resources["GridLineBack"] as ImageSource
            };
            return new VisualBrush { Visual = image };
        }

        /// <summary>
        /// Removes the page clicked; the one before it is shown. The last page stays.
        /// </summary>
        private void RemovePage(EventCommandParameter parameter)
        {
            MWhiteBorder page = (MWhiteBorder)parameter.Parameter;
            if (WhiteBorders.Count <= 1)
                return;
            int index = WhiteBorders.IndexOf(page);
            int showIndex = Math.Max(0, index - 1);
            WhiteBorders.Remove(page);
            for (int i = 0; i < WhiteBorders.Count; i++)
                WhiteBorders[i].Index = i;
            EventAggregator<RemoveOneWhitePageEventArg>.Instance.Publish(this, new RemoveOneWhitePageEventArg
            {
                Index = index,
                ShowIndex = showIndex
            });
            Select(WhiteBorders[showIndex]);
        }

        /// <summary>
        /// Shows the page clicked.
        /// </summary>
        private void SelectPage(EventCommandParameter parameter)
        {
            MWhiteBorder page = (MWhiteBorder)parameter.Parameter;
            Select(page);
            EventAggregator<WhitePageChangedEventArg>.Instance.Publish(this, new WhitePageChangedEventArg { Index = page.Index });
        }

        private void Select(MWhiteBorder page)
        {
            foreach (MWhiteBorder item in WhiteBorders)
                item.IsSelected = item == page;
            CurrentWhiteBorder = page;
        }

        /// <summary>
        /// Saves the page shown as a PNG in the visualizer page's folder.
        /// </summary>
        private void SavePage(EventCommandParameter parameter)
        {
            if (CurrentWhiteBorder == null)
                return;
            string path = CreateSavePath(".png");
            EventAggregator<SaveOneWhiteBorderEventArg>.Instance.Publish(this, new SaveOneWhiteBorderEventArg
            {
                Index = CurrentWhiteBorder.Index,
                SavePath = path
            });
            LogHelper.LogInfo("White board page saved:" + path);
        }

        /// <summary>
        /// Saves every page into one PDF in the visualizer page's folder.
        /// </summary>
        private void SaveAll(EventCommandParameter parameter)
        {
            if (WhiteBorders.Count == 0)
                return;
            string path = CreateSavePath(".pdf");
            EventAggregator<WBSaveEventArg>.Instance.Publish(this, new WBSaveEventArg { FileType = FileTypeEnum.PDF, SavePath = path });
            LogHelper.LogInfo("White board saved:" + path);
        }

        /// <summary>
        /// A new file of the board in the visualizer page's folder, named by the time.
        /// </summary>
        private static string CreateSavePath(string extension)
        {
            string folder = ViewModelLocator.GetInstance().VisualizerNavigationViewModel.FolderParameter.CurrentFolderPath;
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "WhiteBoard_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + extension);
        }

        #endregion Methods
    }
}
