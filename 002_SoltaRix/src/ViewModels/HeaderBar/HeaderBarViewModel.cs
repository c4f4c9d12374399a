/*
 * Backs the application's top header bar. It holds the localized captions, visibility flags and
 * brushes the bar binds to, and wires its buttons to commands that mostly forward to
 * HeaderViewModelService. Setup runs through three BaseViewModel overrides: InitializedAttribute
 * loads the logo, title and language list, InitializedCommand creates the commands and subscribes
 * to aggregator events, and RegisterLanguageHandle fills the captions from the current language
 * package. The Loaded command and video-device events decide which optional buttons show.
 * Auto-update events store update details, and the update button later passes them to an external
 * Update.exe.
 */
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Services.HeaderBar;
using SoltaRix.ViewModels.Services;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Diagnostics;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Models;

namespace SoltaRix.ViewModels.HeaderBar
{
    /// <summary>
    /// 顶部工具栏窗口VM
    /// </summary>
    public class HeaderBarViewModel : BaseViewModel
    {
        #region 变量

        /// <summary>
        /// Visibility defaults to Visible, so this field, helpVisible, subCameraSetVisible and
        /// normalSizeButtonVisibility start visible until something assigns them.
        /// </summary>
        private Visibility languageSetVisible;
        /// <summary>
        /// The update entry stays hidden until AutoUpdateEvent receives non-null update info.
        /// </summary>
        private Visibility autoUpdateVisible = Visibility.Collapsed;
        private Visibility helpVisible;
        private string closeWindowText;
        private string exitWindowButtonText;
        private string subVideoSetText;
        private string exportLogText;
        private string languageText;
        private string moreText;
        private string detectText;
        private string settingText;
        private string helpText;
        private string aboutText;
        private string subTitle;
        private string currentLanguage;
        private Visibility subCameraSetVisible;
        private Visibility normalSizeButtonVisibility;
        /// <summary>
        /// The whole collection is replaced once the background language load in
        /// InitializedAttribute finishes.
        /// </summary>
        private ObservableCollection<LanguageItemModel> languageCollection = new ObservableCollection<LanguageItemModel>();
        /// <summary>
        /// This starts collapsed while the normal-size button starts visible, so only the
        /// normal-size one of the pair shows at first.
        /// </summary>
        private Visibility maxSizeButtonVisibility = Visibility.Collapsed;
        /// <summary>
        /// Set only from RegisterLanguageHandle, to the localized title prefix on its own.
        /// </summary>
        private string preTitle;
        /// <summary>
        /// Stays false, keeping the language selector disabled, until the language list has been
        /// built on the UI thread.
        /// </summary>
        private bool isLanguageEnabled = false;
        private Brush barLicenseBrush = Brushes.Transparent;
        private Brush barLencenseTipBrush = Brushes.Transparent;
        private string barLicenseText;
        /// <summary>
        /// True when the logo is at least three times as wide as it is tall; InitializedAttribute
        /// computes it.
        /// </summary>
        private bool isFillByOrignal = false;
        private bool isCanMini = true;
        private bool isCanMax = true;
        private string findNewVersionText;
        #endregion

        #region 命令

        /// <summary>
        /// All of these commands are assigned in InitializedCommand; before that call each one is
        /// null.
        /// </summary>
        public ICommand LoadedCommand { get; set; }
        public ICommand SwitchLanguageCommand { get; set; }
        public ICommand SettingCommand { get; set; }
        public ICommand DetectCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand AboutCommand { get; set; }
        public ICommand MaxSizeCommand { get; set; }
        public ICommand MinSizeCommand { get; set; }
        public ICommand CloseCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }
        public ICommand MouseMoveCommand { get; set; }
        public ICommand MouseLeftButtonUpCommand { get; set; }
        public ICommand SmallVideoCommand { get; set; }
        public ICommand UpdateCommand { get; set; }

        #endregion

        #region 公共属性

        //是否显示红色小圆点
        private bool redEllipseVisible = false;
        /// <summary>
        /// Badge flag, switched on together with AutoUpdateVisible when update info arrives.
        /// </summary>
        public bool RedEllipseVisible
        {
            get { return redEllipseVisible; }
            set
            {
                redEllipseVisible = value;
                RaisePropertyChanged("RedEllipseVisible");
            }
        }

        public Visibility LanguageSetVisible
        {
            get { return languageSetVisible; }
            set
            {
                languageSetVisible = value;
                RaisePropertyChanged("LanguageSetVisible");
            }
        }

        public Visibility AutoUpdateVisible
        {
            get { return autoUpdateVisible; }
            set
            {
                autoUpdateVisible = value;
                RaisePropertyChanged("AutoUpdateVisible");
            }
        }

        public Visibility HelpVisible
        {
            get { return helpVisible; }
            set
            {
                helpVisible = value;
                RaisePropertyChanged("HelpVisible");
            }
        }
        /// <summary>
        /// Created in InitializedCommand and forwarded to HeaderViewModelService.ExportLog.
        /// </summary>
        public ICommand ExportLogCommand { get; set; }

        //设置集合
        public ObservableCollection<LanguageItemModel> LanguageCollection
        {
            get { return languageCollection; }
            set
            {
                languageCollection = value;
                RaisePropertyChanged("LanguageCollection");
            }
        }

        //关闭程序窗口显示内容
        public string CloseWindowText
        {
            get { return closeWindowText; }
            set
            {
                closeWindowText = value;
                RaisePropertyChanged("CloseWindowText");
            }
        }

        //关闭程序窗口按钮显示
        public string ExitWindowButtonText
        {
            get { return exitWindowButtonText; }
            set
            {
                // Skips the notification when the text is unchanged, as IsLanguageEnabled does;
                // the other setters here raise it on every assignment.
                if (exitWindowButtonText == value)
                    return;
                exitWindowButtonText = value;
                RaisePropertyChanged("ExitWindowButtonText");
            }
        }

        public string SubVideoSetText
        {
            get { return subVideoSetText; }
            set
            {
                subVideoSetText = value;
                RaisePropertyChanged("SubVideoSetText");
            }
        }

        public string ExportLogText
        {
            get { return exportLogText; }
            set
            {
                exportLogText = value;
                RaisePropertyChanged("ExportLogText");
            }
        }

        public string LanguageText
        {
            get { return languageText; }
            set
            {
                languageText = value;
                RaisePropertyChanged("LanguageText");
            }
        }

        public string MoreText
        {
            get { return moreText; }
            set
            {
                moreText = value;
                RaisePropertyChanged("MoreText");
            }
        }

        public string DetectText
        {
            get { return detectText; }
            set
            {
                detectText = value;
                RaisePropertyChanged("DetectText");
            }
        }

        public string SettingText
        {
            get { return settingText; }
            set
            {
                settingText = value;
                RaisePropertyChanged("SettingText");
            }
        }

        public string HelpText
        {
            get { return helpText; }
            set
            {
                helpText = value;
                RaisePropertyChanged("HelpText");
            }
        }

        public string AboutText
        {
            get { return aboutText; }
            set
            {
                aboutText = value;
                RaisePropertyChanged("AboutText");
            }
        }

        public string SubTitle
        {
            get { return subTitle; }
            set
            {
                subTitle = value;
                RaisePropertyChanged("SubTitle");
            }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public string CurrentLanguage
        {
            get { return currentLanguage; }
            set
            {
                currentLanguage = value;
                RaisePropertyChanged("CurrentLanguage");
            }
        }

        /// <summary>
        /// 显示图标
        /// </summary>
        public BitmapImage LogoImage { get; set; }

        public Visibility SubCameraSetVisible
        {
            get { return subCameraSetVisible; }
            set
            {
                subCameraSetVisible = value;
                RaisePropertyChanged("SubCameraSetVisible");
            }
        }

        /// <summary>
        /// 正常模式显示按钮
        /// </summary>
        public Visibility NormalSizeButtonVisibility
        {
            get { return normalSizeButtonVisibility; }
            set
            {
                normalSizeButtonVisibility = value;
                RaisePropertyChanged("NormalSizeButtonVisibility");
            }
        }

        /// <summary>
        /// 全屏显示按钮
        /// </summary>
        public Visibility MaxSizeButtonVisibility
        {
            get { return maxSizeButtonVisibility; }
            set
            {
                maxSizeButtonVisibility = value;
                RaisePropertyChanged("MaxSizeButtonVisibility");
            }
        }

        /// <summary>
        /// Plain auto-property with no change notification, so a binding reads it only once.
        /// </summary>
        public bool IsSettingShow { get; set; }

        public string PreTitle
        {
            get { return preTitle; }
            set
            {
                preTitle = value;
                RaisePropertyChanged("PreTitle");
            }
        }

        public bool IsLanguageEnabled
        {
            get { return isLanguageEnabled; }
            set
            {
                if (isLanguageEnabled == value)
                    return;
                isLanguageEnabled = value;
                RaisePropertyChanged("IsLanguageEnabled");
            }
        }

        public Brush BarLicenseBrush
        {
            get { return barLicenseBrush; }
            set
            {
                barLicenseBrush = value;
                RaisePropertyChanged("BarLicenseBrush");
            }
        }

        public Brush BarLencenseTipBrush
        {
            get { return barLencenseTipBrush; }
            set
            {
                barLencenseTipBrush = value;
                RaisePropertyChanged("BarLencenseTipBrush");
            }
        }

        public string BarLicenseText
        {
            get { return barLicenseText; }
            set
            {
                barLicenseText = value;
                RaisePropertyChanged("BarLicenseText");
            }
        }

        public bool IsFillByOrignal
        {
            get { return isFillByOrignal; }
            set
            {
                isFillByOrignal = value;
                RaisePropertyChanged("IsFillByOrignal");
            }
        }

        /// <summary>
        /// This setter and IsCanMax's raise no PropertyChanged, so bindings only see the value they
        /// read when first evaluated.
        /// </summary>
        public bool IsCanMini
        {
            get { return isCanMini; }
            set
            {
                isCanMini = value;
            }
        }

        public bool IsCanMax
        {
            get { return isCanMax; }
            set
            {
                isCanMax = value;
            }
        }

        public string FindNewVersionText
        {
            get { return findNewVersionText; }
            set
            {
                findNewVersionText = value;
                RaisePropertyChanged("FindNewVersionText");
            }
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// Set by AutoUpdateEvent and read by UpdateClick to build the updater's argument string.
        /// </summary>
        private UpdateInfo updateInfo { get; set; }
        /// <summary>
        /// Release-notes text that UpdateClick writes to a file for the updater.
        /// </summary>
        private string updateDesc { get; set; }

        /// <summary>
        /// 绑定公共属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // A configured header image is used first and the software icon is the fallback; with
            // neither, LogoImage stays unset and IsFillByOrignal keeps false.
            var headerImagePath = App.SoftwareModel.HeaderImage;
            if (string.IsNullOrEmpty(headerImagePath))
                headerImagePath = App.SoftwareModel.Soft_Icon;
            if (!string.IsNullOrEmpty(headerImagePath))
            {
                //绑定上方图标
                Uri logUri = new Uri(string.Format("pack://application:,,,{0}", headerImagePath), UriKind.RelativeOrAbsolute);
                // The image is loaded from the application's resources through a pack URI built
                // from the configured path, and its size is read right away.
                LogoImage = new BitmapImage(logUri);
                // A 300 by 100 logo gives 3.0 and sets IsFillByOrignal; a 200 by 100 logo gives
                // 2.0 and clears it.
                if (LogoImage.Width / LogoImage.Height >= 3)
                    IsFillByOrignal = true;
                else
                    IsFillByOrignal = false;
            }
            //绑定标题栏
            this.Title = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore)+ LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            // SubTitle holds the localized software title alone, without the prefix that Title
            // carries.
            this.SubTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);

            // The language cache is read on a worker thread. Everything that touches the bound
            // collection and flags is sent back through Dispatcher.Invoke, because WPF-bound
            // objects belong to the UI thread; Invoke blocks the worker until that block ends.
            Task.Factory.StartNew(() =>
            {
                LanguageHelper.ReadCache();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var srv = IocContainer.Resolve<ILanguageFilter>();

                    // The list comes from the ILanguageFilter resolved from the IoC container and
                    // is wrapped in a new ObservableCollection, replacing the whole property.
                    LanguageCollection = new ObservableCollection<LanguageItemModel>(srv.GetLanguageCollection(true));

                    // The last chosen language key is read from saved settings so the matching
                    // entry can be marked checked.
                    var languageKey = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
                    // FirstOrDefault yields null when no entry has the saved key, which includes
                    // the case where nothing was saved yet.
                    var selectModel = LanguageCollection.Where(args => args.Key == languageKey).FirstOrDefault();
                    if (selectModel != null)
                        selectModel.IsChecked = true;
                    else
                        LanguageCollection.Where(args => args.Key == "en-us").FirstOrDefault();
                    // Enabled last, so the selector cannot be used before its items exist.
                    this.IsLanguageEnabled = true;
                }));
            });
        }

        /// <summary>
        /// 将命令绑定至界面元素
        /// </summary>
        protected override void InitializedCommand()
        {
            //视频小窗口命令
            SmallVideoCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.SmallVideoSet);
            //日志命令
            ExportLogCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.ExportLog);
            //语言切换命令绑定
            SwitchLanguageCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.SwitchLanguage);
            //帮助命令绑定
            HelpCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Helper);
            //关于命令绑定
            AboutCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.About);
            //设置命令绑定
            SettingCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Setting);
            //检测命令绑定
            DetectCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Detect);
            //最小化按钮命令绑定，
            MinSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MinSize, HeaderViewModelService.CanExcuteMiniCommand);
            //最大化按钮命令绑定
            MaxSizeCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MaxSize, HeaderViewModelService.CanExcuteMaxCommand);
            //关闭按钮命令绑定
            CloseCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.Close, HeaderViewModelService.CanExcuteWindowCommand);
            // 工具栏鼠标按下移动窗口命令绑定
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonDown, HeaderViewModelService.CanExcuteWindowCommand);
            // 工具栏鼠标移动移动窗口命令绑定
            MouseMoveCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseMove);
            // 工具栏鼠标左键抬起命令绑定
            MouseLeftButtonUpCommand = new DelegateCommand<EventCommandParameter>(HeaderViewModelService.MouseLeftButtonUp);
            //界面初始化命令绑定
            LoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);

            //消息订阅，订阅各个窗口关闭事件
            EventAggregator<CloseWindowEventArg>.Instance.Event += HeaderViewModelService.EventClose;
            //消息订阅，窗口最大化状态变化
            EventAggregator<MaxSizeChangedArg>.Instance.Event += MaxSizeChanged;

            //消息订阅，当前视频设备变化
            EventAggregator<VideoCuerrentDeviceChangedEventArg>.Instance.Event += VideoCuerrentDeviceChangedEvent;

            //检查更新
            UpdateCommand = new DelegateCommand<EventCommandParameter>(UpdateClick);

            //订阅更新
            EventAggregator<AutoUpdateEventArg>.Instance.Event += AutoUpdateEvent;
        }

        /// <summary>
        /// Runs on whichever thread publishes the event, so the assignments are dispatched to the
        /// UI thread. An event whose updateInfo is null changes nothing. UpdateClick reads the two
        /// fields stored here, so it depends on such an event having arrived first; the update
        /// entry becomes visible only at that point.
        /// </summary>
        private void AutoUpdateEvent(object arg1, AutoUpdateEventArg arg2)
        {
            if (arg2.updateInfo != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                { AutoUpdateVisible = Visibility.Visible;RedEllipseVisible=true; this.updateInfo = arg2.updateInfo;this.updateDesc = arg2.UpdateDesc;}));
            }
        }

        /// <summary>
        /// Launches the external updater. It stops every running process named Update, writes the
        /// release notes to a file, and starts Update.exe from the application folder with the
        /// stored update details as its command-line argument.
        /// </summary>
        private void UpdateClick(EventCommandParameter parameter)
        {
            //杀掉所有的存在的升级进程
            var processes = Process.GetProcessesByName("Update");
            // When nothing is running, GetProcessesByName returns an empty array and nothing is
            // killed; otherwise each match is killed before the new updater starts.
            if (processes.Count() > 0)
            {
                foreach (var item in processes)
                {
                    item.Kill();
                }
            }

            // The argument is one string of Name~value pairs joined by semicolons, in a fixed
            // order, e.g.
            // MainAppName~A;LanguageKey~B;UpdateType~C;CurVersion~D;NewVersion~E;CheckUpdateBaseUrl~F;Scope~G;ProcessName~H.
            var str = "MainAppName~" + updateInfo.MainAppName + ";LanguageKey~" + updateInfo.LanguageKey + ";UpdateType~" + updateInfo.UpdateType + ";CurVersion~"
                + updateInfo.CurVersion + ";NewVersion~" + updateInfo.NewVersion + ";CheckUpdateBaseUrl~" + updateInfo.CheckUpdateBaseUrl + ";Scope~" + updateInfo.Scope + ";ProcessName~" + updateInfo.ProcessName;

            // The description file goes under the user's Documents folder in SoltarixDown. The
            // folder is created on first use.
            var tempPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\SoltarixDown\";
            if (!System.IO.Directory.Exists(tempPath))
            {
                System.IO.Directory.CreateDirectory(tempPath);
            }

            // WriteAllText overwrites any notes file left from an earlier run.
            System.IO.File.WriteAllText(tempPath + "updatecontent.txt", updateDesc);

            // Update.exe is looked up next to the running application; the started process is kept
            // in a local and not waited on.
            var urpdatebinPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Update.exe");
            var ps = Process.Start(urpdatebinPath, str);
        }

        /// <summary>
        /// Re-evaluates the sub-camera button whenever the video manager reports a device change.
        /// </summary>
        private void VideoCuerrentDeviceChangedEvent(object arg1, VideoCuerrentDeviceChangedEventArg arg2)
        {
            SetSubCamera();
        }
        /// <summary>
        /// 为界面绑定语言多语言
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Reads the active language package; each caption below is taken from it by key.
            var package = LanguageHelper.CurrentPackage;
            //绑定标题栏
            PreTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore);
            this.Title = LanguageSetHelper.GetLanguage(App.SoftwareModel.WinBarTitleBefore)+" " + LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            this.SubTitle = LanguageSetHelper.GetLanguage(App.SoftwareModel.SoftTitle);
            //语言初始化
            LanguageText = package["Key_HeaderBar_Language"];
            MoreText = package["Key_HeaderBar_More"];
            SettingText = package["Key_HeaderBar_Setting"];
            HelpText = package["Key_HeaderBar_Help"];
            AboutText = package["Key_HeaderBar_About"];
            DetectText = package["Key_HeaderBar_Exam"];

            // Only this caption is checked for presence before lookup; when the key is absent,
            // CloseWindowText keeps whatever value it had before.
            if (package.ContainsKey("Key_MainWindow_ClosedTips"))
                CloseWindowText = package["Key_MainWindow_ClosedTips"];
            ExitWindowButtonText = package["Key_ExitWindow_ExitButton"];
            ExportLogText = package["Key_HeaderBar_ExportLogText"];
            this.BarLicenseText = package["Key_HeaderBar_BarLicenseText"];
            this.SubVideoSetText = package["Key_Setting_SubVieoSet"];
            // Caption for the new-version notice that appears with the update entry.
            this.FindNewVersionText= package["Key_Update_FindNewVersion"];
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // The sub-camera button state is computed here on load and again on every
            // device-change event.
            SetSubCamera();

            // An IsHelpAsVM value of 0 shows Help; any other value hides it.
            if (App.SoftwareModel.IsHelpAsVM == 0)
                HelpVisible = Visibility.Visible;
            else
                HelpVisible = Visibility.Collapsed;

            // Only the value 1 hides the language selector; every other value shows it.
            if (App.SoftwareModel.IsHideLanguageSet == 1)
            {
                LanguageSetVisible = Visibility.Collapsed;
            }
            else
            {
                LanguageSetVisible = Visibility.Visible;
            }
        }

        private void SetSubCamera()
        {
            // The video manager view model comes from the shared locator; when the locator returns
            // null or it reports no sub camera, the button is collapsed.
            VideoManagerViewModel vmVideo = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (vmVideo != null && vmVideo.IsHaveSubCamera)
            {
                SubCameraSetVisible = Visibility.Visible;
            }
            else
            {
                SubCameraSetVisible = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 将界面与全屏发射至事件总线，监听界面窗口变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MaxSizeChanged(object sender, MaxSizeChangedArg e)
        {
            // Forwards each maximize-state change to HeaderViewModelService along with this view
            // model.
            HeaderViewModelService.MaxSizeChanged(this);
        }
        #endregion
    }
}
