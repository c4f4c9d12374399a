/*
 * Handles the header bar's commands: exporting logs into a zip that may be emailed, switching
 * language, opening the help, about, settings and check dialogs, minimizing, maximizing and
 * restoring, dragging the window by its title bar, and shutting down. Window size state is kept in
 * CustomResizeWindow.IsMaximized together with the private fields normalWindowLeft and
 * normalWindowTop, which MouseMove records after each drag and the restore paths write back. Every
 * maximize or restore publishes WindowIsFullScreenEventArg. Dragging needs MouseLeftButtonDown to
 * set isCanMove, MouseMove to act on it and MouseLeftButtonUp to clear it. Closing stops the
 * services, then runs cleanup on a background task whose continuation uninitializes video and
 * kills the current process.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.HeaderBar;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Input;
using SoltaRix;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.EventHandlers.NavigationBar;
using Ionic.Zip;
using System.Windows.Controls;
using SoltaRix.ViewModels.Visualizer;
using SoltaRix.Helpers.Record;
using SoltaRix.ViewModels.Services.NavigationBar;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Stateless apart from the drag flag and the saved normal position. Each command handler reads
    /// its view models from ViewModelLocator rather than receiving them.
    /// </summary>
    public static class HeaderViewModelService
    {
        /// <summary>
        /// Shows the second camera's settings (SmallVideoSetWin, whose buttons close the window
        /// that hosts it) over the main window.
        /// </summary>
        internal static void SmallVideoSet(EventCommandParameter parameter)
        {
            Window window = new Window
            {
                Content = new SmallVideoSetWin(),
                DataContext = ViewModelLocator.GetInstance().SmallVideoSetViewModel,
                SizeToContent = SizeToContent.WidthAndHeight
            };
            // The binding path resolves against the DataContext, so the window title follows the
            // Title property of SmallVideoSetViewModel.
            window.SetBinding(Window.TitleProperty, "Title");
            // The dialog service is resolved from the container on each call.
            IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(window);
        }

        /// <summary>
        /// 導出日志
        /// </summary>
        /// <param name="parameter"></param>
        internal static void ExportLog(EventCommandParameter parameter)
        {
            // All of the work is queued on the UI dispatcher, so the folder dialog and the file
            // copying run on the UI thread after this call has returned. Any exception is logged
            // inside the delegate and does not reach the caller.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    // The first configured email name becomes the recipient key. When the list is
                    // null or empty, the key stays empty and the send step at the end is skipped.
                    var emailList = LanleVel.Controls.EmailManager.EmailHelper.GetEmailNameCollection();
                    string emailKey = "";
                    if (emailList != null && emailList.Count > 0)
                        emailKey = emailList.FirstOrDefault();

                    // Only today's log files are collected, because both source files are named by
                    // the date in yyyy-MM-dd form.
                    string nowDate = DateTime.Now.ToString("yyyy-MM-dd");
                    // The camera SDK log lives under %TEMP%\Log\<Soft_Name> and ends in .log. The
                    // application log lives under the ProductName folder and ends in .txt.
                    string camSdkLog = Environment.GetEnvironmentVariable("TEMP") + "\\Log\\" + App.SoftwareModel.Soft_Name + "\\" + nowDate + ".log";
                    string softLog = Environment.GetEnvironmentVariable("TEMP") + "\\Log\\" + System.Windows.Forms.Application.ProductName + "\\" + nowDate + ".txt";

                    string targetDir = "";
                    System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();
                    folder.SelectedPath = "C:";
                    folder.ShowNewFolderButton = true;
                    // The dialog result is compared as text. Any result other than OK or Cancel
                    // leaves targetDir empty, so every path built below then begins with a
                    // backslash.
                    string isc = folder.ShowDialog().ToString();
                    if (isc.CompareTo("OK") == 0)
                    {
                        targetDir = folder.SelectedPath;
                    }
                    else if (isc.CompareTo("Cancel") == 0)
                    {
                        return;
                    }

                    // This is a scratch folder. It is zipped and then deleted. An existing
                    // targetDir\Log is left alone and a unique folder name is used instead.
                    string logDir = targetDir + "\\Log";
                    if (Directory.Exists(logDir))
                        logDir = targetDir + "\\Log_" + Guid.NewGuid().ToString("N");
                    if (!Directory.Exists(logDir))
                    {
                        Directory.CreateDirectory(logDir);
                    }
                    // The system event log is written into the scratch folder first, so that it
                    // ends up in the zip alongside the copied logs.
                    ApplicationHelper.CreateSystemEventLog(logDir);

                    // The copies are renamed. The SDK log gets a CamSDK_ prefix, and the
                    // application log's .txt extension becomes .log.
                    string camSdkTarget = logDir + "\\CamSDK_" + nowDate + ".log";
                    string softTarget = logDir + "\\" + System.Windows.Forms.Application.ProductName + "_" + nowDate + ".log";
                    if (File.Exists(camSdkLog))
                    {
                        // The file is opened with FileShare.ReadWrite so that it can be read while
                        // another writer still holds it open.
                        using (FileStream fs = new FileStream(camSdkLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            // The text is decoded with Encoding.Default and written back with the
                            // same encoding, so the copy keeps the source's characters.
                            StreamReader sr = new StreamReader(fs, Encoding.Default);
                            string content = sr.ReadToEnd();
                            sr.Close();
                            sr.Dispose();
                            File.WriteAllText(camSdkTarget, content, Encoding.Default);
                        }

                    }
                    // This step is skipped when the application log for today does not exist. The
                    // zip then holds only whatever else is in the folder.
                    if (File.Exists(softLog))
                    {
                        using (FileStream fs = new FileStream(softLog, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            StreamReader sr = new StreamReader(fs, Encoding.Default);
                            string content = sr.ReadToEnd();
                            sr.Close();
                            sr.Dispose();
                            File.WriteAllText(softTarget, content, Encoding.Default);
                        }
                    }
                    // The archive always has the same name, so an earlier LogZip.zip is deleted
                    // before a fresh one is saved.
                    string zipFileName = targetDir + "\\LogZip.zip";
                    if (File.Exists(zipFileName))
                    {
                        File.Delete(zipFileName);
                    }
                    using (ZipFile zip = new ZipFile())
                    {
                        // The whole scratch folder is added, including the event log and whichever
                        // of the two logs existed.
                        zip.AddDirectory(logDir);
                        zip.Save(zipFileName);
                    }
                    // The scratch folder is deleted once the archive is saved, so only the zip
                    // remains in targetDir.
                    if (Directory.Exists(logDir))
                    {
                        Directory.Delete(logDir, true);
                    }
                    // The email is sent on a thread-pool task so the UI thread is not held.
                    // Exceptions thrown there are not caught by the surrounding catch.
                    Task.Factory.StartNew(() =>
                    {
                        if (!string.IsNullOrEmpty(emailKey))
                        {
                            LanleVel.Controls.EmailManager.EmailHelper.Send(emailKey, new List<string>() { zipFileName });
                        }
                    });

                }
                catch (Exception ex)
                {
                    LanleVel.Log.LogHelper.LogError(ex);
                }
            
            }));
        }

        /// <summary>
        /// 切换语言版本
        /// </summary>
        /// <param name="parameter"></param>
        public static void SwitchLanguage(EventCommandParameter parameter)
        {
            // The command parameter must be a language key string. A failed cast, or any later
            // failure, is logged and not rethrown.
            try
            {
                string newKey = (string)parameter.Parameter;
                // The language resources are loaded first. The menu check marks and navigation
                // items are brought in line afterwards.
                LanguageHelper.LoadLanguage(newKey);
                var headerVm = ViewModelLocator.GetInstance().HeaderViewModel;
                if (headerVm != null)
                {
                    // Check marks are kept exclusive: every other language is unchecked here, and
                    // the matching one is checked next.
                    foreach (var item in headerVm.LanguageCollection.Where(e => !e.Key.Equals(newKey)))
                    {
                        item.IsChecked = false;
                    }
                    // If no item has the new key, FirstOrDefault returns null. The resulting
                    // NullReferenceException is caught by the outer handler, and nothing after
                    // this line runs.
                    headerVm.LanguageCollection.Where(e => e.Key.Equals(newKey)).FirstOrDefault().IsChecked = true;

                    bool isOpenIdCard = false;
                    // Only the value 1 turns the flag on; any other value leaves it off.
                    if (App.SoftwareModel.IsOpenIdCardByChinese == 1)
                        isOpenIdCard = true;
                    else
                        isOpenIdCard = false;

                    var commonVmDate = ViewModelLocator.GetInstance().CommonMainViewModel;
                    // Runs only when the flag is on and at least one of the IDCard, STR or Visitor
                    // navigations is configured.
                    if (isOpenIdCard && (NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.IDCard) || NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.STR) || NavigationHelper.IsConfigByNavigationEnum(NavigationEnum.Visitor)))
                    {
                        // For a key other than zh-cn, Type 1 is published for all three
                        // navigations. For zh-cn, Type 0 is published, but only when the current
                        // group is OfficeModel.
                        if (newKey != "zh-cn")
                        {
                            EventAggregator<NavigationCountChangedArg>.Instance.Publish(null, new NavigationCountChangedArg()
                            {
                                Type = 1,
                                NavagationEnums = new List<NavigationEnum>()
                                {
                                    NavigationEnum.IDCard,
                                    NavigationEnum.STR,
                                    NavigationEnum.Visitor
                                }
                            });
                        }
                        else
                        {
                            if (commonVmDate != null && commonVmDate.MainViewModel != null && commonVmDate.MainViewModel.CurGroupModel.GroupType == NavigationGroupType.OfficeModel)
                            {
                                EventAggregator<NavigationCountChangedArg>.Instance.Publish(null, new NavigationCountChangedArg()
                                {
                                    Type = 0,
                                    NavagationEnums = new List<NavigationEnum>()
                                {
                                    NavigationEnum.IDCard,
                                    NavigationEnum.STR,
                                    NavigationEnum.Visitor
                                }
                                });
                            }
                        }
                    }

                    // When a stored advert title exists, it is written back onto the ADVERT
                    // navigation view model. This happens only if such a navigation is present.
                    if (!string.IsNullOrEmpty(AdvertViewModelService.AdvertViewTitle))
                    {
                        if (commonVmDate != null && commonVmDate.MainViewModel != null && commonVmDate.MainViewModel.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                        {
                            var advertViewModel = commonVmDate.MainViewModel.NavigationViewModels.FirstOrDefault(o => o.Navigation == NavigationEnum.ADVERT);
                            advertViewModel.Title = AdvertViewModelService.AdvertViewTitle;                                         
                        }
                        
                    }
                    
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// The help target is chosen by configuration. If Soft_Name contains "vii" (in any case),
        /// one of two fixed support pages opens, depending on whether zh-cn is checked. Otherwise
        /// HelpPath is used as described below.
        /// </summary>
        public static void Helper(EventCommandParameter parameter)
        {
            string path;
            if (App.SoftwareModel.Soft_Name.ToLower().Contains("vii"))
            {
                var headVm = ViewModelLocator.GetInstance().HeaderViewModel;
                if (headVm.LanguageCollection.Any(o => o.IsChecked && o.Key == "zh-cn"))
                {
                    ShellHelpers.StartProcess(GALVALIX_cnUrl);
                }
                else
                {
                    ShellHelpers.StartProcess(GALVALIX_enUrl);
                }
            }
            else
            {
                path = App.SoftwareModel.HelpPath;
                // A HelpPath that is a URL is opened directly. The literal value "ShowWindow"
                // opens HelpDialog modally. Any other value falls through to a local PDF.
                if (ApplicationHelper.CheckURL(path))
                {
                    ShellHelpers.StartProcess(path);
                }
                else if (path == "ShowWindow")
                {
                    HelpDialog helpDialog = new HelpDialog();
                    helpDialog.ShowDialog();
                }
                else
                {
                    // The PDF is picked by the current language, with en-us as the fallback. For
                    // example, a missing Documents\de-de.pdf leads to Documents\en-us.pdf. If
                    // neither file exists, nothing opens.
                    path = string.Format("{0}\\Documents\\{1}.pdf", AppDomain.CurrentDomain.BaseDirectory, LanguageHelper.CurrentLanguage);
                    if (!File.Exists(path))
                        path = string.Format("{0}\\Documents\\{1}.pdf", AppDomain.CurrentDomain.BaseDirectory, "en-us");
                    if (File.Exists(path))
                        ShellHelpers.StartProcess(path);
                }
            }
        }

        public static void About(EventCommandParameter parameter)
        {
            var aboutDialog = new AboutDialog();
            var aboutViewModel = aboutDialog.DataContext as AboutViewModel;
            if (aboutViewModel != null)
            {
                // Device information is refreshed before the modal dialog opens, so the dialog
                // shows current values.
                aboutViewModel.UpdateDeviceInfo();
            }

            aboutDialog.ShowDialog();
        }

        public static void Setting(EventCommandParameter parameter)
        {
            var hvm = ViewModelLocator.GetInstance().HeaderViewModel;
            // IsSettingShow stays true for as long as the modal dialog is open. The finally block
            // resets it even if creating or showing the dialog throws.
            hvm.IsSettingShow = true;
            try
            {
                var settingDialog = new SettingsDialog();
                settingDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
            finally
            {
                hvm.IsSettingShow = false;
            }
        }

        public static void Detect(EventCommandParameter parameter)
        {
            CheckToolsDialog dig = new CheckToolsDialog();
            dig.ShowDialog();
        }

        /// <summary>
        /// The window commands are enabled only when their parameter is a Window. Minimize and
        /// maximize also require the header's IsCanMini and IsCanMax flags.
        /// </summary>
        public static bool CanExcuteWindowCommand(EventCommandParameter parameter)
        {
            return parameter.Parameter is Window;
        }

        public static bool CanExcuteMiniCommand(EventCommandParameter parameter)
        {
            return parameter.Parameter is Window
                && ViewModelLocator.GetInstance().HeaderViewModel.IsCanMini;
        }

        public static bool CanExcuteMaxCommand(EventCommandParameter parameter)
        {
            return parameter.Parameter is Window
                && ViewModelLocator.GetInstance().HeaderViewModel.IsCanMax;
        }

        /// <summary>
        /// These fixed help pages are used only by the "vii" branch of Helper.
        /// </summary>
        private static string GALVALIX_enUrl = "https://support.example/en/list.html";//英文版地址
        private static string GALVALIX_cnUrl = "https://support.example/list.html";//中文版地址

        public static void MinSize(EventCommandParameter parameter)
        {
            // The cast relies on CanExcuteMiniCommand having already confirmed that the parameter
            // is a Window.
            var win = parameter.Parameter as Window;
            win.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Set by a pressed left button on the header and cleared on release. MouseMove drags the
        /// window only while it is set.
        /// </summary>
        private static bool isCanMove = false;
        /// <summary>
        /// Where the window was after its last drag; the restore paths move it back here. Both
        /// values start at 0, so restoring before any drag places the window at 0,0.
        /// </summary>
        private static double normalWindowLeft = 0;
        private static double normalWindowTop = 0;

        /// <summary>
        /// Performs the same toggle as MaxSize, but on ViewModelLocator.MainViewInstance, with the
        /// header view model passed in rather than looked up.
        /// </summary>
        internal static void MaxSizeChanged(HeaderBarViewModel vm)
        {
            var win = ViewModelLocator.MainViewInstance;
            // When maximized, NormalStatus restores the size and the saved position is applied.
            // Otherwise the flag is set first and the window is sent to full screen.
            if (CustomResizeWindow.IsMaximized)
            {
                NormalStatus(vm, win);
                win.Left = normalWindowLeft;
                win.Top = normalWindowTop;
            }
            else
            {
                CustomResizeWindow.IsMaximized = true;
                var screen = IocContainer.Resolve<IScreen>();
                screen.SetWindowToFullScreen(win);
                if (vm != null)
                {
                    vm.NormalSizeButtonVisibility = Visibility.Visible;
                    vm.MaxSizeButtonVisibility = Visibility.Collapsed;
                }
            }

            // Published after either branch. A restore therefore publishes twice, because
            // NormalStatus has already published false.
            EventAggregator<WindowIsFullScreenEventArg>.Instance.Publish(vm, new WindowIsFullScreenEventArg()
            {
                IsFullScreen = CustomResizeWindow.IsMaximized
            });
        }

        public static void MaxSize(EventCommandParameter parameter)
        {
            var vm = ViewModelLocator.GetInstance().HeaderViewModel;
            var win = parameter.Parameter as Window;
            // The same toggle as MaxSizeChanged, applied to the window passed as the command
            // parameter.
            if (CustomResizeWindow.IsMaximized)
            {
                NormalStatus(vm, win);
                win.Left = normalWindowLeft;
                win.Top = normalWindowTop;

                CommonMainViewModel curMainVm = win.DataContext as CommonMainViewModel;
                var mainvm = curMainVm.MainViewModel;
            }
            else
            {
                CustomResizeWindow.IsMaximized = true;
                var screen = IocContainer.Resolve<IScreen>();
                screen.SetWindowToFullScreen(win);
                if (vm != null)
                {
                    vm.NormalSizeButtonVisibility = Visibility.Visible;
                    vm.MaxSizeButtonVisibility = Visibility.Collapsed;
                }
                CommonMainViewModel curMainVm = win.DataContext as CommonMainViewModel;
                var mainvm = curMainVm.MainViewModel;
            }
            EventAggregator<WindowIsFullScreenEventArg>.Instance.Publish(vm, new WindowIsFullScreenEventArg()
            {
                IsFullScreen = CustomResizeWindow.IsMaximized
            });
        }

        /// <summary>
        /// Clears the maximized flag and sizes the window to the configured normal scale. It also
        /// swaps which of the two header buttons is visible.
        /// </summary>
        private static void NormalStatus(HeaderBarViewModel vm, Window win)
        {
            CustomResizeWindow.IsMaximized = false;
            // NormalScale is read in tenths. For example, a value of 8 becomes 0.8 before it is
            // passed to GetSize.
            double dd = Convert.ToDouble(App.SoftwareModel.NormalScale) / 10;
            var point = CustomResizeWindow.GetSize((float)dd);
            // The X of the returned point becomes the width and the Y becomes the height. The
            // window's position is left to the caller.
            win.Width = point.X;
            win.Height = point.Y;
            if (vm != null)
            {
                vm.NormalSizeButtonVisibility = Visibility.Collapsed;
                vm.MaxSizeButtonVisibility = Visibility.Visible;
            }

            EventAggregator<WindowIsFullScreenEventArg>.Instance.Publish(vm, new WindowIsFullScreenEventArg()
            {
                IsFullScreen = CustomResizeWindow.IsMaximized
            });
        }

        /// <summary>
        /// Kills every running process with this name. Failures for individual processes, such as
        /// one that has already exited, are swallowed, so the loop continues.
        /// </summary>
        private static void stopNamedProcess(string name)
        {
            foreach (Process proc in Process.GetProcessesByName(name))
            {//結束進程名稱
                try
                {
                    if (proc != null)
                    {
                        proc.Kill();//結束進程
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        public static void Close(EventCommandParameter parameter)
        {
            // A parameter that is not a Window is ignored.
            Window win = parameter.Parameter as Window;
            if (win == null)
                return;
            CloseWindow(win);
        }

        public static void EventClose(object sender, SoltaRix.EventHandlers.SubWindows.CloseWindowEventArg arg)
        {
            // The close request can also arrive as an event, which carries its own window and
            // cleanup flag.
            CloseWindow(arg.CloseWindow, arg.IsNeedCleaUpTempData);
        }

        /// <summary>
        /// The order matters here. The closing flag is set and the detection and switching services
        /// are stopped on the calling thread. Cleanup then runs on a background task, and its
        /// continuation ends the process.
        /// </summary>
        public static void CloseWindow(Window win, bool isNeedCleaUpTemp = true)
        {
            var commonMainVm = ViewModelLocator.GetInstance().CommonMainViewModel;
            var mainVm = commonMainVm.MainViewModel;
            var videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;

            // This flag is set before anything is stopped.
            CommoMainViewModelService.SoftClosing = true;//退出
            HandDetectSvc.Instance.Quit();
            if (mainVm != null)
            {
                // Auto-capture timing is stopped only when the selected navigation is not the
                // Visualizer.
                if (mainVm.SelectedNavigation.Navigation != NavigationEnum.Visualizer)
                {
                    LanleVel.Log.LogHelper.LogInfo("Stop Timing...");
                    StopAllTiming(mainVm);
                    LanleVel.Log.LogHelper.LogInfo("Stop Timing End...");
                }
            }
            SwitchDeviceListModelSvc.Instance.Stop();

            try
            {
                // The background step kills VisualizerTool, saves and unloads the last settings,
                // and turns off the lights when the first device has IsHaveBookDevice. Errors are
                // logged, so the continuation still runs.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        LanleVel.Log.LogHelper.LogInfo("Start clear task for quit...");
                        stopNamedProcess("VisualizerTool");
                        commonMainVm.VisualMainViewModel.WriteLastsetting();

                        LastSettingHelper.UnloadLastSetting();
                        var firstDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault();
                        if (firstDevice != null && firstDevice.IsHaveBookDevice)//20181211 Check是否有打开预约的开关如果有关闭灯，没有不关
                        {
                            videoManageVm.CloseAllLight(firstDevice.CurrentDevice.Key);
                        }
                    }
                    catch (Exception ex)
                    {
                        LanleVel.Log.LogHelper.LogError(ex);
                    }
                   
                }).ContinueWith(r =>
                {
                    // IsClosing is true only while the video manager is being uninitialized.
                    // Uninitialization is skipped while the SDK is still initializing or a device
                    // switch is in progress.
                    App.IsClosing = true;
                    if (!App.IsOnInitSDK)
                    {
                        if (videoManageVm != null)
                        {                            
                            LanleVel.Log.LogHelper.LogInfo("UnInit...");
                            if (!SwitchDeviceListModelSvc.Instance.IsSwitching)
                            {
                                SoltaRix.Helpers.Record.VRecordHelper.Instance.UnInit();//退出时在子线程执行 以免卡出
                                videoManageVm.UnInitVideoManager();
                            }
                            
                            
                        }
                    }
                    App.IsClosing = false;
                    // Killing the current process ends the application outright, with no normal
                    // WPF shutdown.
                    using (var curProcess = Process.GetCurrentProcess())
                    {
                        curProcess.Kill();
                    }
                });
            }
            catch (Exception ex)
            {
                // This catch sees only exceptions raised while scheduling the tasks, since
                // failures inside the tasks are handled within them.
                LanleVel.Log.LogHelper.LogError(ex);
                App.IsClosing = false;
            }
        }

        /// <summary>
        /// Returns whether any navigation view model was timing. If one was, the stop event is
        /// published through Dispatcher.Invoke, which blocks until the UI thread has handled it.
        /// </summary>
        private static bool StopAllTiming(MainViewModel mainVm)
        {
            var isTiming = mainVm.NavigationViewModels.FirstOrDefault(x => x.IsTiming) != null;
            if (isTiming)
            {
                //now vm should stop timing
                App.Current.Dispatcher.Invoke(new Action(() =>
                {
                    StopAutoCaptureTiming();
                }));                
            }

            return isTiming;
        }

        /// <summary>
        /// Animates the given window and the application's main window down to zero width over one
        /// second. MinWidth is set to 0 first, because Width cannot go below it.
        /// </summary>
        private static void BeginWindowCloseStoryboard(Window win, MainViewModel mainVm)
        {
            win.MinWidth = 0;

            Storyboard sb = new Storyboard();
            DoubleAnimation da = new DoubleAnimation();
            sb.Duration = da.Duration = new TimeSpan(0, 0, 1);
            da.To = 0;
            Storyboard.SetTarget(da, win);
            Storyboard.SetTargetProperty(da, new PropertyPath("Width"));
            sb.Children.Add(da);
            sb.Begin();

            Application.Current.MainWindow.MinWidth = 0;

            Storyboard sb1 = new Storyboard();
            DoubleAnimation da1 = new DoubleAnimation();
            sb.Duration = da1.Duration = new TimeSpan(0, 0, 1);
            da1.To = 0;
            Storyboard.SetTarget(da1, Application.Current.MainWindow);
            Storyboard.SetTargetProperty(da1, new PropertyPath("Width"));
            sb1.Children.Add(da1);
            sb1.Begin();
        }

        public static void StopAutoCaptureTiming()
        {
            // Publishes a false timing state with no sender, which every subscriber to this event
            // receives.
            EventAggregator<VideoAutoCaptureTimingStateChangedEventArg>.Instance.Publish(null, new VideoAutoCaptureTimingStateChangedEventArg { TimingState = false });
        }

        public static void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            var hvm = ViewModelLocator.GetInstance().HeaderViewModel;
            var e = parameter.EventArgs as MouseButtonEventArgs;
            // A double-click toggles maximize through MaxSize. A single press only arms dragging.
            if (e.ClickCount == 2)
            {
                MaxSize(parameter);
            }
            else
            {
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    isCanMove = true;
                }
            }
        }

        public static void MouseMove(EventCommandParameter parameter)
        {
            var me = parameter.EventArgs as MouseEventArgs;
            // Dragging needs both the flag set by MouseLeftButtonDown and the left button still
            // being down.
            if (isCanMove && me.LeftButton == MouseButtonState.Pressed)
            {
                var hvm = ViewModelLocator.GetInstance().HeaderViewModel;
                var win = parameter.Parameter as Window;
                // A maximized window is restored to normal size first. MultiDragMoveWhenMaximized
                // is then given the cursor position relative to the window before the drag begins.
                if (CustomResizeWindow.IsMaximized)
                {
                    NormalStatus(hvm, win);
                    var screen = IocContainer.Resolve<IScreen>();
                    screen.MultiDragMoveWhenMaximized(win, me.GetPosition(win));
                }
                // WPF's DragMove returns only once the mouse button is released. The position
                // recorded next is therefore where the drag ended, and the restore paths later
                // reuse it.
                win.DragMove();
                normalWindowLeft = win.Left;
                normalWindowTop = win.Top;
            }
        }

        public static void MouseLeftButtonUp(EventCommandParameter parameter)
        {
            // Clearing the flag stops MouseMove from starting another drag until the next button
            // press.
            isCanMove = false;
        }
    }
}
