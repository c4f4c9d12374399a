using LanleVel.Log;
using LanleVel.MVVM.Framework;
using Newtonsoft.Json;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.Services;
using SoltaRix.Services.HeaderBar;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.Print;
using SoltaRix.Services.ShareImage;
using SoltaRix.Services.SubCamera;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.VideoView;
using SoltaRix.Services.Windows;
using SoltaRix.Services.Windows.Navigation;
using SoltaRix.Services.Windows.Print;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.Views;
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace SoltaRix
{
    /// <summary>
    /// The program's start: reads the configuration, the language and the last settings,
    /// registers the services and shows the main window.
    /// </summary>
    public partial class App : Application
    {
        #region Static members

        /// <summary>
        /// The software configuration, read from Config\SoftwareConfig.json at start.
        /// </summary>
        public static SoftwareModel SoftwareModel { get; set; }

        /// <summary>
        /// How the current camera is connected; MainDevice sets it when a device opens.
        /// </summary>
        public static DevieStateEnum DevieStateEnum { get; set; } = DevieStateEnum.USB;

        /// <summary>
        /// How camera frames are drawn.
        /// </summary>
        public static SRenderMode RenderMode { get; set; } = SRenderMode.SDL2;

        /// <summary>
        /// Set while the devices are released on exit.
        /// </summary>
        public static bool IsClosing { get; set; }

        /// <summary>
        /// Set while the camera SDK is being initialised; exit skips the release meanwhile.
        /// </summary>
        public static bool IsOnInitSDK { get; set; }

        /// <summary>
        /// Set once the main window has built its navigations.
        /// </summary>
        public static bool IsUIFinlished { get; set; }

        /// <summary>
        /// Signalled once the main window has built its navigations.
        /// </summary>
        public static ManualResetEvent StartSing { get; } = new ManualResetEvent(false);

        /// <summary>
        /// The file the main window's handle is written to, so another process can find it.
        /// </summary>
        public static string WindowHandlerTxt { get; set; }

        /// <summary>
        /// The command-line arguments of this start.
        /// </summary>
        public static string[] StartParamters { get; set; }

        /// <summary>
        /// The physical address of the first working network adapter.
        /// </summary>
        public static string MacString { get; set; }

        #endregion Static members

        #region Start

        /// <summary>
        /// Runs the start in order: configuration, language (which loads the last settings),
        /// services, the listening view models, SDL, the main window, the hot keys, the devices.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            StartParamters = e.Args;
            LogHelper.LogInfo("Start " + string.Join(" ", e.Args));

            SoftwareModel = ReadSoftwareModel();
            WindowHandlerTxt = Path.Combine(Path.GetTempPath(), SoftwareModel.Soft_Name + "_WindowHandler.txt");
            MacString = GetMacString();

            LoadLanguage();
            RegisterServices();
            CreateViewModels();
            // The camera previews are SDL panes (PreViewControl); SDL is started once, here.
            if (RenderMode == SRenderMode.SDL2)
                PreViewControl.SDLRenderSvc.SDL2_Init();
            ShowMainWindow();
            StartHotKeys();
            // The camera SDK loads on a worker thread; it announces the devices once the main
            // window has built its pages (StartSing).
            Task.Factory.StartNew(ViewModelLocator.GetInstance().VideoManagerViewModel.InitVideoManager);
        }

        /// <summary>
        /// Makes, on the UI thread, the view models that listen for the pages' and devices'
        /// events, so none of them misses the first ones.
        /// </summary>
        private static void CreateViewModels()
        {
            ViewModelLocator locator = ViewModelLocator.GetInstance();
            object[] listeners =
            {
                locator.VideoManagerViewModel,
                locator.VideoViewModel,
                locator.FolderViewModel,
                locator.ToolBarViewModel,
                locator.TempFileViewModel,
                locator.StatusBarViewModel,
                locator.OCRFolderViewModel,
                locator.ImagePreviewViewModel,
                locator.OptionControlViewModel
            };
            LogHelper.LogInfo(listeners.Length + " view models created");
        }

        /// <summary>
        /// The shortcuts of the settings (LastSettingsCustomKeyDic) reach
        /// CustomHotKeyViewModelService.KeyboardHookHelper_KeyDownEvent from a desktop-wide hook:
        /// its restore shortcut acts while the main window is minimised, its capture shortcut
        /// calls MainViewModelService.KeyCapture.
        /// </summary>
        private static void StartHotKeys()
        {
            KeyboardHookHelper.KeyDownEvent += CustomHotKeyViewModelService.KeyboardHookHelper_KeyDownEvent;
            KeyboardHookHelper.Start();
        }

        /// <summary>
        /// Removes the keyboard hook when the program ends.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            KeyboardHookHelper.Stop();
            base.OnExit(e);
        }

        /// <summary>
        /// Reads the software configuration beside the program.
        /// </summary>
        private static SoftwareModel ReadSoftwareModel()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "SoftwareConfig.json");
            SoftwareModel model = JsonConvert.DeserializeObject<SoftwareModel>(File.ReadAllText(path));
            LogHelper.LogInfo("Software config read: " + model.Soft_Name);
            return model;
        }

        /// <summary>
        /// Loads the language saved last time, or en-us when none is saved or its package is
        /// missing. The first read also loads the last settings.
        /// </summary>
        private static void LoadLanguage()
        {
            string languageKey = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            if (string.IsNullOrEmpty(languageKey)
                || !File.Exists(Path.Combine(LanguageHelper.LanguageFolder, languageKey + ".xml")))
            {
                languageKey = "en-us";
            }
            LanguageHelper.LoadLanguage(languageKey);
            LogHelper.LogInfo("Language loaded: " + languageKey);
        }

        /// <summary>
        /// Maps each service interface the code resolves to the class doing its work.
        /// </summary>
        private static void RegisterServices()
        {
            // Devices and the pages' capture chain.
            IocContainer.Register<IVideoManagerService, VideoManagerService>();
            IocContainer.Register<IServiceModelFactory, ServiceModelFactory>();
            IocContainer.Register<INavigationBeforeProcess, NavigationBeforeProcess>();
            IocContainer.Register<INavigationImageProcess, NavigationImageProcessService>();
            IocContainer.Register<IImageOutputFormat, ImageOutputFormatService>();
            IocContainer.Register<IUpdateTempUIWhenProcessComplete, UpdateTempUIService>();
            IocContainer.Register<ITimingCapture, TimingCaptureService>();
            IocContainer.Register<IRecoverTempFile, RecoverTempFileService>();
            IocContainer.Register<IOptionContent, OptionContentService>();
            IocContainer.Register<IOptionIsEnabled, OptionIsEnabledService>();
            IocContainer.Register<IRotateAngle, RotateAngleService>();
            IocContainer.Register<ISubCameraCapture, SubCameraCapture>();
            IocContainer.Register<ISubCamaraEnable, SubCamaraEnableService>();
            IocContainer.Register<IRenderVisulizerOptionSvc, SDL2RenderVisualizerSvc>();
            // Recognition and output.
            IocContainer.Register<IIDCardRecogniseService, IDCardRecogniseService>();
            IocContainer.Register<IBarCodeRecognize, BarCodeRecognizeService>();
            IocContainer.Register<IOCROrientationService, OCROrientationService>();
            IocContainer.Register<IExcelService, BarcodeExcelService>();
            IocContainer.Register<ITextService, BarcodeTextService>();
            IocContainer.Register<IBookExport, BookExportService>();
            IocContainer.Register<IExportNoneImage, ExportNoneImageService>();
            IocContainer.Register<IFileExtension, FileExtensionService>();
            IocContainer.Register<IJPGCompression, JPGCompressionService>();
            IocContainer.Register<IPrint, WindowsPrintServices>();
            IocContainer.Register<IShareImage, ShareImageService>();
            // Windows, dialogs, language and updates.
            IocContainer.Register<IProcessWindowFactory, ProcessWindowFactory>();
            IocContainer.Register<IAutoCloseDialogFactory, AutoCloseDialogFactory>();
            IocContainer.Register<ISubWindowShowDialog, SubWindowShowDialogService>();
            IocContainer.Register<IScreen, MultiScreenService>();
            IocContainer.Register<ITitleBarSvc, TitleBarSvc>();
            IocContainer.Register<ILanguageFilter, LanguageFilterService>();
            IocContainer.Register<IUpdateSoftware, UpdateSoftwareService>();
        }

        /// <summary>
        /// Creates the main window on the common main view model and shows it; its Loaded
        /// command builds the navigations and starts the devices.
        /// </summary>
        private void ShowMainWindow()
        {
            MainView mainView = new MainView();
            mainView.DataContext = ViewModelLocator.GetInstance().CommonMainViewModel;
            MainWindow = mainView;
            mainView.Show();
        }

        /// <summary>
        /// The physical address of the first adapter that is up and not the loopback one.
        /// </summary>
        private static string GetMacString()
        {
            NetworkInterface adapter = NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(o => o.OperationalStatus == OperationalStatus.Up
                    && o.NetworkInterfaceType != NetworkInterfaceType.Loopback);
            return adapter == null ? string.Empty : adapter.GetPhysicalAddress().ToString();
        }

        #endregion Start
    }
}
