using LanleVel.MVVM.Framework;
using SoltaRix.Enums.SubWindows;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.ViewModels.Services.SubWindows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The settings dialog: which pages the navigation bar offers, the tool tips, the
    /// compression of PDF and JPG output and the keyboard shortcuts. Its handlers are in
    /// SettingsService.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        #region Fields

        private int selectMenuIndex;
        private bool isNavigationTooltipsEnabled;
        private ObservableCollection<CompressionOptionModel> compressionOptionModels;
        private CompressionOptionModel selectPDFImageCompression;
        private CompressionOptionModel selectPDFSearchCompression;
        private CompressionOptionModel selectJPGCompression;
        private CustomHotKeyViewModel customHotKeyViewModel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// The pages offered: 0 all, 1 the hot-key page only, 2 all but the hot-key page.
        /// </summary>
        public int SelectMenuIndex
        {
            get { return selectMenuIndex; }
            set
            {
                selectMenuIndex = value;
                RaisePropertyChanged("SelectMenuIndex");
                RaisePropertyChanged("IsAllMenu");
                RaisePropertyChanged("IsHotKeyMenu");
                RaisePropertyChanged("IsNavigationMenu");
            }
        }

        /// <summary>
        /// All pages (the first radio button).
        /// </summary>
        public bool IsAllMenu
        {
            get { return SelectMenuIndex == 0; }
        }

        /// <summary>
        /// The hot-key page only.
        /// </summary>
        public bool IsHotKeyMenu
        {
            get { return SelectMenuIndex == 1; }
        }

        /// <summary>
        /// All pages but the hot-key page.
        /// </summary>
        public bool IsNavigationMenu
        {
            get { return SelectMenuIndex == 2; }
        }

        /// <summary>
        /// Whether the pages' buttons show tool tips; the views follow at once.
        /// </summary>
        public bool IsNavigationTooltipsEnabled
        {
            get { return isNavigationTooltipsEnabled; }
            set
            {
                isNavigationTooltipsEnabled = value;
                RaisePropertyChanged("IsNavigationTooltipsEnabled");
                LastSettingHelper.WriteValue("Key_NavigationTooltipsEnabled", value);
                EventAggregator<ToolTipsChangeEventArg>.Instance.Publish(this, new ToolTipsChangeEventArg { IsEnabled = value });
            }
        }

        /// <summary>
        /// The compressions to choose from.
        /// </summary>
        public ObservableCollection<CompressionOptionModel> CompressionOptionModels
        {
            get { return compressionOptionModels; }
            set
            {
                compressionOptionModels = value;
                RaisePropertyChanged("CompressionOptionModels");
            }
        }

        /// <summary>
        /// Compression of the pictures in an image PDF.
        /// </summary>
        public CompressionOptionModel SelectPDFImageCompression
        {
            get { return selectPDFImageCompression; }
            set
            {
                selectPDFImageCompression = value;
                RaisePropertyChanged("SelectPDFImageCompression");
            }
        }

        /// <summary>
        /// Compression of the pictures in a searchable PDF.
        /// </summary>
        public CompressionOptionModel SelectPDFSearchCompression
        {
            get { return selectPDFSearchCompression; }
            set
            {
                selectPDFSearchCompression = value;
                RaisePropertyChanged("SelectPDFSearchCompression");
            }
        }

        /// <summary>
        /// Compression of JPG pictures.
        /// </summary>
        public CompressionOptionModel SelectJPGCompression
        {
            get { return selectJPGCompression; }
            set
            {
                selectJPGCompression = value;
                RaisePropertyChanged("SelectJPGCompression");
            }
        }

        /// <summary>
        /// The keyboard shortcuts.
        /// </summary>
        public CustomHotKeyViewModel CustomHotKeyViewModel
        {
            get { return customHotKeyViewModel; }
            set
            {
                customHotKeyViewModel = value;
                RaisePropertyChanged("CustomHotKeyViewModel");
            }
        }

        public ICommand MenuChangedCommand { get; set; }

        public ICommand CompressionChangedCommand { get; set; }

        #endregion Properties

        #region Methods

        protected override void InitializedAttribute()
        {
            // The same options and texts as the visualizer's compression lists.
            CompressionOptionModels = new ObservableCollection<CompressionOptionModel>
            {
                new CompressionOptionModel { CompressionType = CompressionEnum.High, DisplayKey = "Key_Setting_HighCompression" },
                new CompressionOptionModel { CompressionType = CompressionEnum.Standard, DisplayKey = "Key_Setting_StandardCompression" },
                new CompressionOptionModel { CompressionType = CompressionEnum.Low, DisplayKey = "Key_Setting_LowCompression" }
            };
            selectMenuIndex = LastSettingHelper.ReadValue<int>("Key_Setting_Menu");
            isNavigationTooltipsEnabled = LastSettingHelper.ReadValue<bool>("Key_NavigationTooltipsEnabled");
            SelectPDFImageCompression = FindCompression("Key_PDFImageCompression");
            SelectPDFSearchCompression = FindCompression("Key_PDFSearchCompression");
            SelectJPGCompression = FindCompression("Key_JPGCompression");
            CustomHotKeyViewModel = new CustomHotKeyViewModel();
        }

        protected override void InitializedCommand()
        {
            MenuChangedCommand = new DelegateCommand<string>(SettingsService.MenuChanged);
            CompressionChangedCommand = new DelegateCommand<EventCommandParameter>(p => SettingsService.WriteLastSetting());
        }

        protected override void RegisterLanguageHandle()
        {
            foreach (CompressionOptionModel option in CompressionOptionModels)
                option.DisplayName = LanguageSetHelper.GetLanguage(option.DisplayKey);
        }

        /// <summary>
        /// The saved compression (Standard when none is saved).
        /// </summary>
        private CompressionOptionModel FindCompression(string key)
        {
            string saved = LastSettingHelper.ReadValue<string>(key);
            return CompressionOptionModels.FirstOrDefault(o => o.CompressionType.ToString() == saved)
                ?? CompressionOptionModels.FirstOrDefault(o => o.CompressionType == CompressionEnum.Standard);
        }

        #endregion Methods
    }
}
