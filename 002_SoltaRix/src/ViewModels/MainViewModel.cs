using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.IVideoManagerService;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The normal layout of the main window: the navigation list and its selection, the video,
    /// the temp file strip or the new-word book, and the model groups. Its handlers are in
    /// MainViewModelService.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        #region Fields

        private ObservableCollection<BaseNavigationViewModel> navigationViewModels;
        private BaseNavigationViewModel selectedNavigation;
        private int curSelectSetMenuKey;
        private string toSetNavigation;
        private bool isShowModelGroup;
        private ObservableCollection<NavigationGroupModel> groupModels;
        private NavigationGroupModel curGroupModel;
        private bool isGroupModelsEnabled = true;
        private bool isTabEnabled = true;
        private bool isOnlyHaveHotKeyNavigation;
        private bool isOCRModel;
        private bool isShowDetail = true;
        private bool isShowNavigation = true;
        private bool isVisitor;
        private bool isVisualizer;
        private bool isNormal = true;
        private bool isMaxEnabled = true;
        private string curProcessNum;
        private string allProcessNum;
        private Visibility mainBorderVisibility = Visibility.Visible;
        private Visibility tempFileVisible = Visibility.Visible;
        private Visibility newWordViewVisible = Visibility.Collapsed;
        private SoltarixDisplayType displayType = SoltarixDisplayType.Normal;
        private StatusBarViewModel statusBarViewModel;
        private NewWordViewModel newWordViewModel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The pages of the navigation bar, in display order.
        /// </summary>
        public ObservableCollection<BaseNavigationViewModel> NavigationViewModels
        {
            get { return navigationViewModels; }
            set
            {
                navigationViewModels = value;
                RaisePropertyChanged("NavigationViewModels");
            }
        }

        /// <summary>
        /// The page shown.
        /// </summary>
        public BaseNavigationViewModel SelectedNavigation
        {
            get { return selectedNavigation; }
            set
            {
                selectedNavigation = value;
                RaisePropertyChanged("SelectedNavigation");
            }
        }

        /// <summary>
        /// The menu setting the list was built from: 0 all pages, 1 hot key only, 2 all but hot key.
        /// </summary>
        public int CurSelectSetMenuKey
        {
            get { return curSelectSetMenuKey; }
            set
            {
                curSelectSetMenuKey = value;
                RaisePropertyChanged("CurSelectSetMenuKey");
            }
        }

        /// <summary>
        /// Name of a NavigationEnum to select at the next build instead of the saved one.
        /// </summary>
        public string ToSetNavigation
        {
            get { return toSetNavigation; }
            set
            {
                toSetNavigation = value;
                RaisePropertyChanged("ToSetNavigation");
            }
        }

        /// <summary>
        /// Whether the pages are shown by model group.
        /// </summary>
        public bool IsShowModelGroup
        {
            get { return isShowModelGroup; }
            set
            {
                isShowModelGroup = value;
                RaisePropertyChanged("IsShowModelGroup");
            }
        }

        /// <summary>
        /// The model groups: office, education, book scan.
        /// </summary>
        public ObservableCollection<NavigationGroupModel> GroupModels
        {
            get { return groupModels; }
            set
            {
                groupModels = value;
                RaisePropertyChanged("GroupModels");
            }
        }

        /// <summary>
        /// The model group shown; choosing another one rebuilds the page list.
        /// </summary>
        public NavigationGroupModel CurGroupModel
        {
            get { return curGroupModel; }
            set
            {
                if (curGroupModel == value)
                    return;
                curGroupModel = value;
                RaisePropertyChanged("CurGroupModel");
                // The list is rebuilt only once it exists and only when it is grouped.
                if (IsShowModelGroup && App.IsUIFinlished)
                {
                    MainViewModelService.SetGroupType();
                }
            }
        }

        /// <summary>
        /// Whether the model groups can be chosen; set again once a device list is there.
        /// </summary>
        public bool IsGroupModelsEnabled
        {
            get { return isGroupModelsEnabled; }
            set
            {
                isGroupModelsEnabled = value;
                RaisePropertyChanged("IsGroupModelsEnabled");
            }
        }

        /// <summary>
        /// Whether the pages can be switched; set again once a device list is there.
        /// </summary>
        public bool IsTabEnabled
        {
            get { return isTabEnabled; }
            set
            {
                isTabEnabled = value;
                RaisePropertyChanged("IsTabEnabled");
            }
        }

        /// <summary>
        /// Whether the list holds the hot-key page alone (menu 1).
        /// </summary>
        public bool IsOnlyHaveHotKeyNavigation
        {
            get { return isOnlyHaveHotKeyNavigation; }
            set
            {
                isOnlyHaveHotKeyNavigation = value;
                RaisePropertyChanged("IsOnlyHaveHotKeyNavigation");
            }
        }

        /// <summary>
        /// Set while the OCR window is open.
        /// </summary>
        public bool IsOCRModel
        {
            get { return isOCRModel; }
            set
            {
                isOCRModel = value;
                RaisePropertyChanged("IsOCRModel");
            }
        }

        /// <summary>
        /// Whether the page's detail panel is shown.
        /// </summary>
        public bool IsShowDetail
        {
            get { return isShowDetail; }
            set
            {
                isShowDetail = value;
                RaisePropertyChanged("IsShowDetail");
            }
        }

        /// <summary>
        /// Whether the navigation bar is shown.
        /// </summary>
        public bool IsShowNavigation
        {
            get { return isShowNavigation; }
            set
            {
                isShowNavigation = value;
                RaisePropertyChanged("IsShowNavigation");
            }
        }

        /// <summary>
        /// The visitor page is shown.
        /// </summary>
        public bool IsVisitor
        {
            get { return isVisitor; }
            set
            {
                isVisitor = value;
                RaisePropertyChanged("IsVisitor");
            }
        }

        /// <summary>
        /// The visualizer page is shown.
        /// </summary>
        public bool IsVisualizer
        {
            get { return isVisualizer; }
            set
            {
                isVisualizer = value;
                RaisePropertyChanged("IsVisualizer");
            }
        }

        /// <summary>
        /// Any other page is shown.
        /// </summary>
        public bool IsNormal
        {
            get { return isNormal; }
            set
            {
                isNormal = value;
                RaisePropertyChanged("IsNormal");
            }
        }

        /// <summary>
        /// Whether the window can be maximised; cleared while a capture is processed.
        /// </summary>
        public bool IsMaxEnabled
        {
            get { return isMaxEnabled; }
            set
            {
                isMaxEnabled = value;
                RaisePropertyChanged("IsMaxEnabled");
            }
        }

        /// <summary>
        /// Number of the capture being processed.
        /// </summary>
        public string CurProcessNum
        {
            get { return curProcessNum; }
            set
            {
                curProcessNum = value;
                RaisePropertyChanged("CurProcessNum");
            }
        }

        /// <summary>
        /// Number of captures to process.
        /// </summary>
        public string AllProcessNum
        {
            get { return allProcessNum; }
            set
            {
                allProcessNum = value;
                RaisePropertyChanged("AllProcessNum");
            }
        }

        /// <summary>
        /// The window's border; hidden while the display settings change.
        /// </summary>
        public Visibility MainBorderVisibility
        {
            get { return mainBorderVisibility; }
            set
            {
                mainBorderVisibility = value;
                RaisePropertyChanged("MainBorderVisibility");
            }
        }

        /// <summary>
        /// The temp file strip.
        /// </summary>
        public Visibility TempFileVisible
        {
            get { return tempFileVisible; }
            set
            {
                tempFileVisible = value;
                RaisePropertyChanged("TempFileVisible");
            }
        }

        /// <summary>
        /// The new-word book, shown in its place on the translator page.
        /// </summary>
        public Visibility NewWordViewVisible
        {
            get { return newWordViewVisible; }
            set
            {
                newWordViewVisible = value;
                RaisePropertyChanged("NewWordViewVisible");
            }
        }

        /// <summary>
        /// Normal or full screen, as the translator page asked last.
        /// </summary>
        public SoltarixDisplayType DisplayType
        {
            get { return displayType; }
            set
            {
                displayType = value;
                RaisePropertyChanged("DisplayType");
            }
        }

        /// <summary>
        /// The video area.
        /// </summary>
        public VideoViewModel VideoViewModel
        {
            get { return ViewModelLocator.GetInstance().VideoViewModel; }
        }

        /// <summary>
        /// The status bar; set once the devices have started.
        /// </summary>
        public StatusBarViewModel StatusBarViewModel
        {
            get { return statusBarViewModel; }
            set
            {
                statusBarViewModel = value;
                RaisePropertyChanged("StatusBarViewModel");
            }
        }

        /// <summary>
        /// The new-word book of the translator page.
        /// </summary>
        public NewWordViewModel NewWordViewModel
        {
            get { return newWordViewModel; }
            set
            {
                newWordViewModel = value;
                RaisePropertyChanged("NewWordViewModel");
            }
        }

        public ICommand LoadedCommand { get; set; }

        public ICommand SelectionChangedCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        public ICommand PreviewKeyDownCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            NavigationViewModels = new ObservableCollection<BaseNavigationViewModel>();
            GroupModels = new ObservableCollection<NavigationGroupModel>();
            foreach (NavigationGroupType groupType in Enum.GetValues(typeof(NavigationGroupType)))
            {
                GroupModels.Add(new NavigationGroupModel
                {
                    GroupType = groupType,
                    DisplayKey = "Key_GroupModel_" + groupType
                });
            }
            // The first group is shown; MainViewModelService.DeviceInitSucess brings back the
            // BookScan group saved last time (Key_GroupTypeIndex) when a book device is there.
            curGroupModel = GroupModels.FirstOrDefault();
            NewWordViewModel = new NewWordViewModel();
        }

        protected override void InitializedCommand()
        {
            LoadedCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.Loaded);
            SelectionChangedCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.SelectedChanged);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.MouseLeftButtonDown);
            PreviewKeyDownCommand = new DelegateCommand<EventCommandParameter>(MainViewModelService.PreviewKeyDown);

            EventAggregator<VideoResolutionChangedEventArg>.Instance.Event += MainViewModelService.VideoResolutionChanged;
            EventAggregator<FolderPathChangedEventArg>.Instance.Event += MainViewModelService.FolderCurrentFilePathChanged;
            EventAggregator<TempFileScanCaptureEventArg>.Instance.Event += MainViewModelService.TempFileScanCapture;
            EventAggregator<TempFileDeleteImageEventArg>.Instance.Event += MainViewModelService.TempFileDeleteImage;
            EventAggregator<IsEnableMaxProcEvetArgs>.Instance.Event += MainViewModelService.IsEnableMaxProcess;
            EventAggregator<VideoKeyButtonDeviceChangeEventArgs>.Instance.Event += MainViewModelService.VideoKeyButtonChangeEvent;
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += MainViewModelService.CuerrentDeviceChanged;
            EventAggregator<DeviceInitSucessEventArg>.Instance.Event += MainViewModelService.DeviceInitSucess;
            EventAggregator<IsDoubleCameraEventArgs>.Instance.Event += MainViewModelService.IsDoubleCamera;
            EventAggregator<NavigationOptionWidthChangedEventArg>.Instance.Event += MainViewModelService.MenuSettingChanged;
            EventAggregator<NavigationCountChangedArg>.Instance.Event += NavigationCountChanged;
            EventAggregator<TranslatorFullEventArg>.Instance.Event += TranslatorFullChanged;
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += MainViewModelService.SystemEvents_DisplaySettingsChanged;
        }

        protected override void RegisterLanguageHandle()
        {
            foreach (NavigationGroupModel group in GroupModels)
            {
                group.DisplayName = LanguageSetHelper.GetLanguage(group.DisplayKey);
            }
        }

        /// <summary>
        /// Pages are added or removed as the language or settings allow them.
        /// </summary>
        private void NavigationCountChanged(object sender, NavigationCountChangedArg e)
        {
            foreach (NavigationEnum navigation in e.NavagationEnums)
            {
                MainViewModelService.NavigationCountChanged(this, e.Type, navigation);
            }
        }

        /// <summary>
        /// The translator page switches between normal and full screen; in full screen the temp
        /// file strip replaces the new-word book.
        /// </summary>
        private void TranslatorFullChanged(object sender, TranslatorFullEventArg e)
        {
            DisplayType = e.DisplayType;
            bool isTranslatorNormal = SelectedNavigation != null && SelectedNavigation.Navigation == NavigationEnum.Translator
                && DisplayType == SoltarixDisplayType.Normal;
            TempFileVisible = isTranslatorNormal ? Visibility.Collapsed : Visibility.Visible;
            NewWordViewVisible = isTranslatorNormal ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion Methods
    }
}
