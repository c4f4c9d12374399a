using LanleVel.Log;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.ToolBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.Navigation;
using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels.ToolBar
{
    /// <summary>
    /// The tool bar over the video: the camera's light, focus and turn, and in the visualizer
    /// the drawing tools (move, pen, shapes, eraser, masks, split screen, magnifier), which it
    /// hands to the visualizer through events. Its state is the current page's
    /// ToolBarParameter.
    /// </summary>
    public class ToolBarViewModel : BaseViewModel
    {
        #region Fields

        private ToolBarParameterModel toolBarParameter = new ToolBarParameterModel();
        private ObservableCollection<FontSizeModel> fontSizes = new ObservableCollection<FontSizeModel>();
        private bool isVisualToolEnabled;
        private Visibility switchToolVisible = Visibility.Visible;
        private Visibility toolBarMainVisibility = Visibility.Visible;
        private Visibility toolBtnVisible = Visibility.Visible;

        /// <summary>
        /// The grid-line layouts of the tool bar's list, as SplitGridNumChangedEventArg's Index and
        /// Num: top and bottom, left and right, 2 x 2 and 3 x 3.
        /// </summary>
        private static readonly int[][] GridLineLayouts = { new[] { 1, 2 }, new[] { 2, 2 }, new[] { 0, 4 }, new[] { 0, 9 } };

        #endregion Fields

        #region Properties

        /// <summary>
        /// The current page's tool bar state; the page's own parameter object.
        /// </summary>
        public ToolBarParameterModel ToolBarParameter
        {
            get { return toolBarParameter; }
            set
            {
                toolBarParameter.PropertyChanged -= ToolBarParameterChanged;
                toolBarParameter = value;
                toolBarParameter.PropertyChanged += ToolBarParameterChanged;
                RaisePropertyChanged("ToolBarParameter");
            }
        }

        /// <summary>
        /// Font sizes of the text tool.
        /// </summary>
        public ObservableCollection<FontSizeModel> FontSizes
        {
            get { return fontSizes; }
            set
            {
                fontSizes = value;
                RaisePropertyChanged("FontSizes");
            }
        }

        /// <summary>
        /// Whether the visualizer's tools can be used; set once a camera shows.
        /// </summary>
        public bool IsVisualToolEnabled
        {
            get { return isVisualToolEnabled; }
            set
            {
                isVisualToolEnabled = value;
                RaisePropertyChanged("IsVisualToolEnabled");
            }
        }

        /// <summary>
        /// The camera switch tool of the split screen.
        /// </summary>
        public Visibility SwitchToolVisible
        {
            get { return switchToolVisible; }
            set
            {
                switchToolVisible = value;
                RaisePropertyChanged("SwitchToolVisible");
            }
        }

        /// <summary>
        /// The whole tool bar.
        /// </summary>
        public Visibility ToolBarMainVisibility
        {
            get { return toolBarMainVisibility; }
            set
            {
                toolBarMainVisibility = value;
                RaisePropertyChanged("ToolBarMainVisibility");
            }
        }

        /// <summary>
        /// The drawing buttons.
        /// </summary>
        public Visibility ToolBtnVisible
        {
            get { return toolBtnVisible; }
            set
            {
                toolBtnVisible = value;
                RaisePropertyChanged("ToolBtnVisible");
            }
        }

        public ICommand LightCommand { get; set; }
        public ICommand FocusCommand { get; set; }
        public ICommand RotateLeftCommand { get; set; }
        public ICommand RotateRightCommand { get; set; }
        public ICommand MoveCommand { get; set; }
        public ICommand PenCommand { get; set; }
        public ICommand SelectCommand { get; set; }
        public ICommand DrawTypeCommand { get; set; }
        public ICommand DrawSettingChangedCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand EraserWidthChangedCommand { get; set; }
        public ICommand MaskCommand { get; set; }
        public ICommand SplitStyleCommand { get; set; }
        public ICommand MagnifierScaleCommand { get; set; }
        public ICommand CurTainCommand { get; set; }
        public ICommand SplitCommand { get; set; }
        public ICommand PIPCommand { get; set; }
        public ICommand MagnifierCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
        }

        protected override void InitializedCommand()
        {
            LightCommand = new DelegateCommand<EventCommandParameter>(Light);
            FocusCommand = new DelegateCommand<EventCommandParameter>(Focus);
            RotateLeftCommand = new DelegateCommand<EventCommandParameter>(p => Rotate(-90));
            RotateRightCommand = new DelegateCommand<EventCommandParameter>(p => Rotate(90));
            MoveCommand = new DelegateCommand<EventCommandParameter>(p => SetMoveModel());
            PenCommand = new DelegateCommand<EventCommandParameter>(p => SetPen());
            SelectCommand = new DelegateCommand<EventCommandParameter>(p => SetSelectType());
            DrawTypeCommand = new DelegateCommand<string>(SetDrawType);
            DrawSettingChangedCommand = new DelegateCommand<EventCommandParameter>(p => PublishDrawType());
            BackCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<DrawBackEventArg>.Instance.Publish(this, new DrawBackEventArg()));
            EraserWidthChangedCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<EraserWidthChangedArg>.Instance.Publish(this, new EraserWidthChangedArg { EraserWidth = ToolBarParameter.LastSettingEraserSize }));
            MaskCommand = new DelegateCommand<string>(Mask);
            SplitStyleCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<SplitStyleChangedEventArg>.Instance.Publish(this, new SplitStyleChangedEventArg { Style = ToolBarParameter.LSVisualPreviewStyle }));
            MagnifierScaleCommand = new DelegateCommand<string>(MagnifierScale);
            // The toggles below have already changed their ToolBarParameter flag when they fire.
            CurTainCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<CurTainStatusChangedEventArg>.Instance.Publish(this, new CurTainStatusChangedEventArg { IsOpen = ToolBarParameter.IsCurTain }));
            SplitCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(this, new SplitStatusChangedEventArg { IsOpen = ToolBarParameter.IsVisualSplitChecked }));
            PIPCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<PIPChangedEventArg>.Instance.Publish(this, new PIPChangedEventArg { IsOpen = ToolBarParameter.IsOpenPIP }));
            MagnifierCommand = new DelegateCommand<EventCommandParameter>(p =>
                EventAggregator<MagnifierEventArg>.Instance.Publish(this, new MagnifierEventArg { IsOpen = ToolBarParameter.IsOpenMagnifier }));

            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Event += NavigationSelectionChanged;
            toolBarParameter.PropertyChanged += ToolBarParameterChanged;
        }

        protected override void RegisterLanguageHandle()
        {
        }

        /// <summary>
        /// The tool bar shows the new page's own state.
        /// </summary>
        private void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            ToolBarParameter = e.ToolBarParameter;
        }

        /// <summary>
        /// The grid lines follow their switch and layout, whoever changes them (the board turns
        /// them off).
        /// </summary>
        private void ToolBarParameterChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "IsOpenGridLines" && e.PropertyName != "GridLinesLayout")
                return;
            int[] layout = GridLineLayouts[ToolBarParameter.GridLinesLayout];
            EventAggregator<SplitGridNumChangedEventArg>.Instance.Publish(this, new SplitGridNumChangedEventArg { IsOpen = ToolBarParameter.IsOpenGridLines, Index = layout[0], Num = layout[1] });
        }

        /// <summary>
        /// Shows what the camera just opened can do: the light button only for a camera with a
        /// light, which starts off.
        /// </summary>
        public void InitDeviceState()
        {
            MainDeviceScene scene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            ToolBarParameter.LightCtrlVisible = scene.IsSupportLightCtrl ? Visibility.Visible : Visibility.Collapsed;
            ToolBarParameter.IsOpenLightCrt = scene.IsOpenLight;
        }

        /// <summary>
        /// Gives the visualizer's drawing tools their starting values: the move tool and Arial
        /// text where no font is set yet (colour, width and eraser come from the last settings).
        /// </summary>
        public void InitVisualParam()
        {
            if (ToolBarParameter.CurFontFamily == null)
                ToolBarParameter.CurFontFamily = new FontFamily("Arial");
            ToolBarParameter.IsMoveChecked = true;
            ToolBarParameter.DrawType = DrawTypeEnum.Move;
        }

        /// <summary>
        /// The move tool: dragging moves the picture, nothing is drawn.
        /// </summary>
        public void SetMoveModel()
        {
            ToolBarParameter.IsMoveChecked = true;
            ToolBarParameter.DrawType = DrawTypeEnum.Move;
            PublishDrawType();
        }

        /// <summary>
        /// The pen of the current pen kind.
        /// </summary>
        public void SetPen()
        {
            ToolBarParameter.IsPenChecked = true;
            switch (ToolBarParameter.PenState)
            {
                case PenStateEnum.HighLightPen:
                    ToolBarParameter.DrawType = DrawTypeEnum.HighLighterPen;
                    break;
                case PenStateEnum.DisaperingInk:
                    ToolBarParameter.DrawType = DrawTypeEnum.DisppearPen;
                    break;
                default:
                    ToolBarParameter.DrawType = DrawTypeEnum.Pencil;
                    break;
            }
            PublishDrawType();
        }

        /// <summary>
        /// The select tool, used after an image was placed on the board.
        /// </summary>
        public void SetSelectType()
        {
            ToolBarParameter.DrawType = DrawTypeEnum.Select;
            PublishDrawType();
        }

        /// <summary>
        /// A drawing tool by its DrawTypeEnum name (a shape, the eraser, the text tool).
        /// </summary>
        private void SetDrawType(string drawType)
        {
            DrawTypeEnum value;
            if (!Enum.TryParse(drawType, out value))
                return;
            ToolBarParameter.DrawType = value;
            PublishDrawType();
        }

        /// <summary>
        /// Hands the current tool with its colour, size and font to the visualizer.
        /// </summary>
        private void PublishDrawType()
        {
            ToolBarParameterModel p = ToolBarParameter;
            SolidColorBrush color = null;
            if (!string.IsNullOrEmpty(p.ThickColor))
                color = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
            EventAggregator<DarwTypeEventArg>.Instance.Publish(this, new DarwTypeEventArg
            {
                DrawType = p.DrawType,
                DrawColor = color,
                DrawSize = p.ThicknessValue,
                CurFontFamily = p.CurFontFamily,
                IsBold = p.IsFontBold,
                IsItalics = p.IsFontItalics,
                IsUnderLine = p.IsFontUnderLine,
                DisappearTime = p.CurDisappearinTime == null ? 0 : p.CurDisappearinTime.TimeValue
            });
        }

        /// <summary>
        /// A mask by its MaskEnum name, opened or closed as the tool bar's mask button is.
        /// </summary>
        private void Mask(string mask)
        {
            MaskEnum value;
            if (!Enum.TryParse(mask, out value))
                return;
            EventAggregator<MaskStatusChangedEventArg>.Instance.Publish(this, new MaskStatusChangedEventArg
            {
                IsOpen = ToolBarParameter.IsCheckedMask,
                MaskType = value
            });
        }

        /// <summary>
        /// The magnifier's zoom (2, 3 or 4 times).
        /// </summary>
        private void MagnifierScale(string scale)
        {
            int value;
            if (!int.TryParse(scale, out value))
                return;
            EventAggregator<VideoMagnifierScaleEventArg>.Instance.Publish(this, new VideoMagnifierScaleEventArg { MagnifierScale = value });
        }

        /// <summary>
        /// Switches the camera's light as the light button is, and remembers the choice.
        /// </summary>
        private void Light(EventCommandParameter parameter)
        {
            MainDeviceScene scene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            bool isOpen = ToolBarParameter.IsOpenLightCrt;
            Task.Factory.StartNew(() =>
            {
                if (isOpen)
                    DeviceOpManager.OpenLight(scene, true);
                else
                    DeviceOpManager.CloseLight(scene, true);
                scene.IsOpenLight = isOpen;
            });
        }

        /// <summary>
        /// Focuses the main camera.
        /// </summary>
        private void Focus(EventCommandParameter parameter)
        {
            MainDeviceScene scene = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene;
            if (!DeviceOpManager.Focus(scene, string.Empty))
                LogHelper.LogInfo("Focus not done");
        }

        /// <summary>
        /// Turns the page's picture by 90 degrees, on screen and in its captures; the sub camera's
        /// frame follows.
        /// </summary>
        private void Rotate(int angle)
        {
            ToolBarParameter.Angle = ((ToolBarParameter.Angle + angle) % 360 + 360) % 360;
            ViewModelLocator.GetInstance().VideoViewModel.Rotate = ToolBarParameter.Angle;
            var selected = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
            if (selected != null)
                selected.VideoParameter.InitilizationSubCamera(ViewModelLocator.GetInstance().VideoManagerViewModel, ToolBarParameter.Angle);
        }

        #endregion Methods
    }
}
