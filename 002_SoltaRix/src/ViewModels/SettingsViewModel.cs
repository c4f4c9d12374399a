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
        private string allMenuText;
        private string hotKeyMenuText;
        private string navigationMenuText;
        private string tooltipsText;
        private string pdfImageCompressionText;
        private string pdfSearchCompressionText;
        private string jpgCompressionText;
        private string shortcutsText;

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

        /// <summary>
        /// Caption of the all-pages radio button.
        /// </summary>
        public string AllMenuText
        {
            get { return allMenuText; }
            set
            {
                allMenuText = value;
                RaisePropertyChanged("AllMenuText");
            }
        }

        /// <summary>
        /// Caption of the hot-key-only radio button.
        /// </summary>
        public string HotKeyMenuText
        {
            get { return hotKeyMenuText; }
            set
            {
                hotKeyMenuText = value;
                RaisePropertyChanged("HotKeyMenuText");
            }
        }

        /// <summary>
        /// Caption of the all-but-hot-key radio button.
        /// </summary>
        public string NavigationMenuText
        {
            get { return navigationMenuText; }
            set
            {
                navigationMenuText = value;
                RaisePropertyChanged("NavigationMenuText");
            }
        }

        /// <summary>
        /// Caption of the tool tips check box.
        /// </summary>
        public string TooltipsText
        {
            get { return tooltipsText; }
            set
            {
                tooltipsText = value;
                RaisePropertyChanged("TooltipsText");
            }
        }

        /// <summary>
        /// Caption of the image PDF compression list.
        /// </summary>
        public string PDFImageCompressionText
        {
            get { return pdfImageCompressionText; }
            set
            {
                pdfImageCompressionText = value;
                RaisePropertyChanged("PDFImageCompressionText");
            }
        }

        /// <summary>
        /// Caption of the searchable PDF compression list.
        /// </summary>
        public string PDFSearchCompressionText
        {
            get { return pdfSearchCompressionText; }
            set
            {
                pdfSearchCompressionText = value;
                RaisePropertyChanged("PDFSearchCompressionText");
            }
        }

        /// <summary>
        /// Caption of the JPG compression list.
        /// </summary>
        public string JPGCompressionText
        {
            get { return jpgCompressionText; }
            set
            {
                jpgCompressionText = value;
                RaisePropertyChanged("JPGCompressionText");
            }
        }

        /// <summary>
        /// Caption of the keyboard shortcuts list.
        /// </summary>
        public string ShortcutsText
        {
            get { return shortcutsText; }
            set
            {
                shortcutsText = value;
                RaisePropertyChanged("ShortcutsText");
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
            Title = LanguageSetHelper.GetLanguage("Key_HeaderBar_Setting");
            AllMenuText = LanguageSetHelper.GetLanguage("Key_Setting_AllMenu");
            HotKeyMenuText = LanguageSetHelper.GetLanguage("Key_Setting_HotKeyMenu");
            NavigationMenuText = LanguageSetHelper.GetLanguage("Key_Setting_NavigationMenu");
            TooltipsText = LanguageSetHelper.GetLanguage("Key_Setting_NavigationTooltips");
            PDFImageCompressionText = LanguageSetHelper.GetLanguage("Key_OutputFormat_PDFImage");
            PDFSearchCompressionText = LanguageSetHelper.GetLanguage("Key_OutputFormat_PDFSearchable");
            JPGCompressionText = LanguageSetHelper.GetLanguage("Key_OutputFormat_JPG");
            ShortcutsText = LanguageSetHelper.GetLanguage("Key_Setting_Shortcuts");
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
