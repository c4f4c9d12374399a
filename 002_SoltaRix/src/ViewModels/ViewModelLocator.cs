using LanleVel.MVVM.Framework;
using SoltaRix.Services;
using SoltaRix.Services.SubWindows;
using SoltaRix.ViewModels.FolderViewModelEx;
using SoltaRix.ViewModels.HeaderBar;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.TempFile;
using SoltaRix.ViewModels.TempFileView;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using System.Windows;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Holds the one instance of each view model and service the program shares. Each is made
    /// the first time it is read: view models with their constructor, services through the
    /// IocContainer registrations of App. The instances are kept in static fields, so a locator
    /// declared in XAML gives the same objects as GetInstance().
    /// </summary>
    public class ViewModelLocator
    {
        #region Instance

        private static readonly ViewModelLocator instance = new ViewModelLocator();

        /// <summary>
        /// The locator.
        /// </summary>
        public static ViewModelLocator GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The main window, set when it has loaded.
        /// </summary>
        public static Window MainViewInstance { get; set; }

        /// <summary>
        /// The OCR window while it is open.
        /// </summary>
        public static Window OCRMainViewInstance { get; set; }

        #endregion Instance

        #region View models

        private static CommonMainViewModel commonMainViewModel;
        private static VideoManagerViewModel videoManagerViewModel;
        private static VideoViewModel videoViewModel;
        private static FolderViewModel folderViewModel;
        private static ToolBarViewModel toolBarViewModel;
        private static TempFileViewModel tempFileViewModel;
        private static ProcessWindowViewModel processWindowViewModel;
        private static StatusBarViewModel statusBarViewModel;
        private static HeaderBarViewModel headerViewModel;
        private static RecoverTempFileManager recoverTempFileManager;
        private static HotKeyNavigationViewModel hotKeyNavigationViewModel;
        private static PhotoNavigationViewModel photoNavigationViewModel;
        private static EmailNavigationViewModel emailNavigationViewModel;
        private static BarcodeNavigationViewModel barcodeNavigationViewModel;
        private static BookNavigationViewModel bookNavigtionViewModel;
        private static IdCardNavigationViewModel idCardNavigationViewModel;
        private static VisualizerNavigationViewModel visualizerNavigationViewModel;
        private static STRNavigationViewModel strNavigationViewModel;
        private static VisitorViewModel visitorViewModel;
        private static TranslatorViewModel translatorViewModel;
        private static VisitorOptionViewModel visitorOptionViewModel;
        private static SettingsViewModel settingsViewModel;
        private static ImagePreviewViewModel imagePreviewViewModel;
        private static OptionControlViewModel optionControlViewModel;
        private static OCRToolBarViewModel oCRToolBarViewModel;
        private static PDFCreatingToolViewModel pDFCreatingToolViewModel;
        private static SmallVideoSetViewModel smallVideoSetViewModel;
        private static TranslatorAnimatedViewModel translatorAnimatedTutorial;
        private static BookAnimatedTutorialViewModel bookAnimatedTutorial;
        private static ClearWaringViewModel clearWaringViewModel;
        private static AutoCloseViewModel autoCloseViewModel;
        private static OCRFolderViewModel oCRFolderViewModel;

        /// <summary>
        /// The main window's view model.
        /// </summary>
        public CommonMainViewModel CommonMainViewModel
        {
            get { return commonMainViewModel ?? (commonMainViewModel = new CommonMainViewModel()); }
        }

        /// <summary>
        /// The devices: main and sub camera, audio, capture.
        /// </summary>
        public VideoManagerViewModel VideoManagerViewModel
        {
            get { return videoManagerViewModel ?? (videoManagerViewModel = new VideoManagerViewModel()); }
        }

        /// <summary>
        /// The video area of the main window.
        /// </summary>
        public VideoViewModel VideoViewModel
        {
            get { return videoViewModel ?? (videoViewModel = new VideoViewModel()); }
        }

        /// <summary>
        /// The folder panel: the files of the current page's folder.
        /// </summary>
        public FolderViewModel FolderViewModel
        {
            get { return folderViewModel ?? (folderViewModel = new FolderViewModel()); }
        }

        /// <summary>
        /// The tool bar over the video.
        /// </summary>
        public ToolBarViewModel ToolBarViewModel
        {
            get { return toolBarViewModel ?? (toolBarViewModel = new ToolBarViewModel()); }
        }

        /// <summary>
        /// The strip of captured files waiting to be processed.
        /// </summary>
        public TempFileViewModel TempFileViewModel
        {
            get { return tempFileViewModel ?? (tempFileViewModel = new TempFileViewModel()); }
        }

        /// <summary>
        /// The progress window's view model.
        /// </summary>
        public ProcessWindowViewModel ProcessWindowViewModel
        {
            get { return processWindowViewModel ?? (processWindowViewModel = new ProcessWindowViewModel()); }
        }

        /// <summary>
        /// The status bar.
        /// </summary>
        public StatusBarViewModel StatusBarViewModel
        {
            get { return statusBarViewModel ?? (statusBarViewModel = new StatusBarViewModel()); }
        }

        /// <summary>
        /// The header bar.
        /// </summary>
        public HeaderBarViewModel HeaderViewModel
        {
            get { return headerViewModel ?? (headerViewModel = new HeaderBarViewModel()); }
        }

        /// <summary>
        /// Recovers the temp files left by the last run.
        /// </summary>
        public RecoverTempFileManager RecoverTempFileManager
        {
            get { return recoverTempFileManager ?? (recoverTempFileManager = new RecoverTempFileManager()); }
        }

        /// <summary>
        /// The hot-key page.
        /// </summary>
        public HotKeyNavigationViewModel HotKeyNavigationViewModel
        {
            get { return hotKeyNavigationViewModel ?? (hotKeyNavigationViewModel = new HotKeyNavigationViewModel()); }
        }

        /// <summary>
        /// The photo page.
        /// </summary>
        public PhotoNavigationViewModel PhotoNavigationViewModel
        {
            get { return photoNavigationViewModel ?? (photoNavigationViewModel = new PhotoNavigationViewModel()); }
        }

        /// <summary>
        /// The e-mail page.
        /// </summary>
        public EmailNavigationViewModel EmailNavigationViewModel
        {
            get { return emailNavigationViewModel ?? (emailNavigationViewModel = new EmailNavigationViewModel()); }
        }

        /// <summary>
        /// The barcode page.
        /// </summary>
        public BarcodeNavigationViewModel BarcodeNavigationViewModel
        {
            get { return barcodeNavigationViewModel ?? (barcodeNavigationViewModel = new BarcodeNavigationViewModel()); }
        }

        /// <summary>
        /// The book page.
        /// </summary>
        public BookNavigationViewModel BookNavigtionViewModel
        {
            get { return bookNavigtionViewModel ?? (bookNavigtionViewModel = new BookNavigationViewModel()); }
        }

        /// <summary>
        /// The ID card page.
        /// </summary>
        public IdCardNavigationViewModel IdCardNavigationViewModel
        {
            get { return idCardNavigationViewModel ?? (idCardNavigationViewModel = new IdCardNavigationViewModel()); }
        }

        /// <summary>
        /// The visualizer page.
        /// </summary>
        public VisualizerNavigationViewModel VisualizerNavigationViewModel
        {
            get { return visualizerNavigationViewModel ?? (visualizerNavigationViewModel = new VisualizerNavigationViewModel()); }
        }

        /// <summary>
        /// The STR page.
        /// </summary>
        public STRNavigationViewModel sTRNavigationViewModel
        {
            get { return strNavigationViewModel ?? (strNavigationViewModel = new STRNavigationViewModel()); }
        }

        /// <summary>
        /// The visitor page.
        /// </summary>
        public VisitorViewModel VisitorViewModel
        {
            get { return visitorViewModel ?? (visitorViewModel = new VisitorViewModel()); }
        }

        /// <summary>
        /// The translator page.
        /// </summary>
        public TranslatorViewModel TranslatorViewModel
        {
            get { return translatorViewModel ?? (translatorViewModel = new TranslatorViewModel()); }
        }

        /// <summary>
        /// The visitor list.
        /// </summary>
        public VisitorOptionViewModel VisitorOptionViewModel
        {
            get { return visitorOptionViewModel ?? (visitorOptionViewModel = new VisitorOptionViewModel()); }
        }

        /// <summary>
        /// The settings dialog.
        /// </summary>
        public SettingsViewModel SettingsViewModel
        {
            get { return settingsViewModel ?? (settingsViewModel = new SettingsViewModel()); }
        }

        /// <summary>
        /// The PDF creating tool.
        /// </summary>
        public PDFCreatingToolViewModel PDFCreatingToolViewModel
        {
            get { return pDFCreatingToolViewModel ?? (pDFCreatingToolViewModel = new PDFCreatingToolViewModel()); }
        }

        /// <summary>
        /// The sub camera settings.
        /// </summary>
        public SmallVideoSetViewModel SmallVideoSetViewModel
        {
            get { return smallVideoSetViewModel ?? (smallVideoSetViewModel = new SmallVideoSetViewModel()); }
        }

        /// <summary>
        /// The translator tutorial.
        /// </summary>
        public TranslatorAnimatedViewModel TranslatorAnimatedTutorial
        {
            get { return translatorAnimatedTutorial ?? (translatorAnimatedTutorial = new TranslatorAnimatedViewModel()); }
        }

        /// <summary>
        /// The book tutorial.
        /// </summary>
        public BookAnimatedTutorialViewModel BookAnimatedTutorial
        {
            get { return bookAnimatedTutorial ?? (bookAnimatedTutorial = new BookAnimatedTutorialViewModel()); }
        }

        /// <summary>
        /// The clear warning dialog.
        /// </summary>
        public ClearWaringViewModel ClearWaringViewModel
        {
            get { return clearWaringViewModel ?? (clearWaringViewModel = new ClearWaringViewModel()); }
        }

        /// <summary>
        /// The self-closing message dialog.
        /// </summary>
        public AutoCloseViewModel AutoCloseViewModel
        {
            get { return autoCloseViewModel ?? (autoCloseViewModel = new AutoCloseViewModel()); }
        }

        /// <summary>
        /// The OCR window's file list.
        /// </summary>
        public OCRFolderViewModel OCRFolderViewModel
        {
            get { return oCRFolderViewModel ?? (oCRFolderViewModel = new OCRFolderViewModel()); }
        }

        /// <summary>
        /// The OCR window's picture pane.
        /// </summary>
        public ImagePreviewViewModel ImagePreviewViewModel
        {
            get { return imagePreviewViewModel ?? (imagePreviewViewModel = new ImagePreviewViewModel()); }
        }

        /// <summary>
        /// The OCR window's options pane.
        /// </summary>
        public OptionControlViewModel OptionControlViewModel
        {
            get { return optionControlViewModel ?? (optionControlViewModel = new OptionControlViewModel()); }
        }

        /// <summary>
        /// The OCR window's tool bar (its watermark is read by the export).
        /// </summary>
        public OCRToolBarViewModel OCRToolBarViewModel
        {
            get { return oCRToolBarViewModel ?? (oCRToolBarViewModel = new OCRToolBarViewModel()); }
        }

        #endregion View models

        #region Services

        private static IVideoManagerService iVideoManagerService;
        private static IIDCardRecogniseService iIDCardRecogniseService;
        private static ITextService iTextService;
        private static IExcelService iExcelService;
        private static IBarCodeRecognize iBarCodeRecognize;
        private static ISubCamaraEnable iSubCamaraEnable;
        private static IProcessWindowFactory processWindow;
        private static IAutoCloseDialogFactory iAutoCloseFactory;

        /// <summary>
        /// The camera SDK service.
        /// </summary>
        public IVideoManagerService IVideoManagerService
        {
            get { return iVideoManagerService ?? (iVideoManagerService = IocContainer.Resolve<IVideoManagerService>()); }
        }

        /// <summary>
        /// ID card recognition.
        /// </summary>
        public IIDCardRecogniseService IIDCardRecogniseService
        {
            get { return iIDCardRecogniseService ?? (iIDCardRecogniseService = IocContainer.Resolve<IIDCardRecogniseService>()); }
        }

        /// <summary>
        /// Writes recognised text.
        /// </summary>
        public ITextService ITextService
        {
            get { return iTextService ?? (iTextService = IocContainer.Resolve<ITextService>()); }
        }

        /// <summary>
        /// Writes Excel files.
        /// </summary>
        public IExcelService IExcelService
        {
            get { return iExcelService ?? (iExcelService = IocContainer.Resolve<IExcelService>()); }
        }

        /// <summary>
        /// Barcode recognition.
        /// </summary>
        public IBarCodeRecognize IBarCodeRecognize
        {
            get { return iBarCodeRecognize ?? (iBarCodeRecognize = IocContainer.Resolve<IBarCodeRecognize>()); }
        }

        /// <summary>
        /// Tells which pages show the sub camera.
        /// </summary>
        public ISubCamaraEnable ISubCamaraEnable
        {
            get { return iSubCamaraEnable ?? (iSubCamaraEnable = IocContainer.Resolve<ISubCamaraEnable>()); }
        }

        /// <summary>
        /// Makes progress windows.
        /// </summary>
        public IProcessWindowFactory ProcessWindow
        {
            get { return processWindow ?? (processWindow = IocContainer.Resolve<IProcessWindowFactory>()); }
        }

        /// <summary>
        /// Makes self-closing message dialogs.
        /// </summary>
        public IAutoCloseDialogFactory IAutoCloseFactory
        {
            get { return iAutoCloseFactory ?? (iAutoCloseFactory = IocContainer.Resolve<IAutoCloseDialogFactory>()); }
        }

        #endregion Services
    }
}
