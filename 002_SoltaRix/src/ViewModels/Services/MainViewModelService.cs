/*
 * Holds the static handlers behind the main window's view model: navigation page selection,
 * startup, camera and device events, resolution changes, capture keys, session and display
 * changes, and saving settings on exit. Loaded queues CreateViewModel and then InitializedUI on
 * the dispatcher. CreateViewModel builds the page list from fixed enum lists, filtered by saved
 * settings in CreateNavigationByConfigXml and sorted by ConfigIndex. InitializedUI sizes the video
 * and picks the page whose selection change reaches PushEvent, which publishes
 * NavigationSelectionChangedEventArgs. All state lives in static flags (isCreateViewModel,
 * IsCanCapture, IsLoad) and in singletons reached through ViewModelLocator, so each handler reads
 * the current main view model when it runs.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmOCR;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.StrHelper;
using SoltaRix.Models;
using SoltaRix.Models.VideoManager;
using SoltaRix.Services;
using SoltaRix.Services.HeaderBar;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubWindows;
using SoltaRix.Services.VideoView;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Navigation;
using SoltaRix.ViewModels.Services.NavigationBar;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using SoltaRix.OCR.Views;
using HttpService;
using Microsoft.Win32;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Every member is static. The class keeps no main view model of its own and fetches the shared
    /// one through ViewModelLocator.GetInstance() on each call, so a handler sees whatever view
    /// model is current when its event fires.
    /// </summary>
    public class MainViewModelService
    {
        public static bool IsTabelEditing { get; set; }
        /// <summary>
        /// NavigationBar  change
        /// </summary>
        /// <param name="obj"></param>
        public static void SelectedChanged(EventCommandParameter obj)
        {
            // Handler for the navigation bar's selection change. Before the main view model exists
            // there is nothing to update, so the event is dropped.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm == null) { return; }
            // The as cast gives null when the event carries other arguments, and PushEvent then
            // treats the change as having no previous page.
            SelectionChangedEventArgs eventArg = obj.EventArgs as SelectionChangedEventArgs;
            PushEvent(mainVm, eventArg);
        }
        /// <summary>
        /// Set to true at the start of CreateViewModel and back to false at its end, so other code
        /// can tell that the page list is being rebuilt.
        /// </summary>
        public static bool isCreateViewModel = false;
        /// <summary>
        /// Runs before a navigation item takes a click. It refuses the click while any page is busy
        /// with image processing, and otherwise opens the OCR window when the OCR item was clicked.
        /// </summary>
        public static void MouseLeftButtonDown(EventCommandParameter obj)
        {
            try
            {
                MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                if (mainVm == null) { return; }

                // The first busy page ends the loop. It shows the warning, marks the click handled
                // and returns, so the OCR branch below is never reached while processing runs.
                foreach (BaseNavigationViewModel baseNavigation in mainVm.NavigationViewModels)
                {
                    // A hotkey page is judged by the page it currently acts as (BaseNavigation on
                    // the shared HotKeyNavigationViewModel), not by its own flag. With no target
                    // page it never counts as busy.
                    if (baseNavigation.IsHotKey)
                    {
                        HotKeyNavigationViewModel hotKeyNav = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                        if (hotKeyNav.BaseNavigation == null)
                        {
                            continue;
                        }
                        else
                        {
                            if (!hotKeyNav.BaseNavigation.IsImageProcess)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        if (!baseNavigation.IsImageProcess)
                        {
                            continue;
                        }
                    }
                    // The warning is shown before the event arguments are checked, so it appears
                    // even when the arguments are not mouse arguments.
                    ShowDialogHelper.ShowHotKeyWarn();
                    MouseButtonEventArgs e = obj.EventArgs as MouseButtonEventArgs;
                    if (e == null) { return; }
                    e.Handled = true;
                    return;
                }

                // IsOCRModel is set before ProcessOCR runs, so it stays true even if ProcessOCR
                // returns early because the arguments are not mouse arguments.
                if (obj.Parameter is OCRNavigationViewModel)
                {
                    mainVm.IsOCRModel = true;

                    ProcessOCR(obj);
                }
            }
            catch (Exception ex)
            {
                LanleVel.Log.LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Opens the OCR window as a modal dialog for a click on the OCR item and marks the click
        /// handled, so later handlers of the same routed event skip it.
        /// </summary>
        private static void ProcessOCR(EventCommandParameter obj)
        {
            if (obj.Parameter is OCRNavigationViewModel)
            {
                MouseButtonEventArgs e = obj.EventArgs as MouseButtonEventArgs;
                if (e == null) { return; }
                e.Handled = true;
                OCRMainView orcWindow = new OCRMainView();
                ISubWindowShowDialog svc = IocContainer.Resolve<ISubWindowShowDialog>();
                // The window is stored on ViewModelLocator before ShowDialog so other code can
                // reach it while the dialog is open and blocking this call.
                ViewModelLocator.OCRMainViewInstance = orcWindow;
                svc.ShowDialog(orcWindow);
            }
        }

        /// <summary>
        /// Resolution video
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void VideoResolutionChanged(object sender, SoltaRix.EventHandlers.IVideoManagerService.VideoResolutionChangedEventArg eventArg)
        {
            // Recomputes each page's preview sizes from the resolution in the event. Scaling on
            // the device is then switched on only for visualizer-type pages when the main camera
            // supports PTZ.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm == null) { return; }

            foreach (BaseNavigationViewModel navigation in mainVm.NavigationViewModels)
            {
                // The event's PreHeight and PreWidth are passed as the new height and width;
                // CalculationVideoParameter takes height before width, matching this order.
                CalculationVideoParameter(navigation, eventArg.PreHeight, eventArg.PreWidth);
                if (ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.IsSupportPTZ && navigation.NavigationParameter.ResolutionType == ResolutionTypeEnum.VisualizerType)
                {
                    navigation.VideoParameter.IsDeviceScale = true;
                }
                else
                {
                    navigation.VideoParameter.IsDeviceScale = false;
                }
            }
            // Sizes and scaling can change which commands may run, so WPF is asked to query
            // CanExecute again for all commands.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Calculation video parameter
        /// </summary>
        /// <param name="navigation"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        private static void CalculationVideoParameter(BaseNavigationViewModel navigation, double height, double width)
        {

            #region preview version

            // The current preview size is kept as the old size before being replaced. A size of
            // zero or less means none was set yet, and then the new size is used for both.
            // Example: preview 1920x1080 with new size 1280x720 gives old 1920x1080 and preview
            // 1280x720; on the first call, with preview 0, old and preview both become 1280x720.
            if (navigation.VideoParameter.PreviewWidth > 0)
            {
                navigation.VideoParameter.OldPreviewWidth = navigation.VideoParameter.PreviewWidth;
            }
            else
            {
                navigation.VideoParameter.OldPreviewWidth = width;
            }
            if (navigation.VideoParameter.PreviewHeight > 0)
            {
                navigation.VideoParameter.OldPreviewHeight = navigation.VideoParameter.PreviewHeight;
            }
            else
            {
                navigation.VideoParameter.OldPreviewHeight = height;
            }


            // The sub-camera rotate size always matches the preview size after this call.
            navigation.VideoParameter.PreviewWidth = navigation.VideoParameter.SubCamaraRotateWidth =width;
            navigation.VideoParameter.PreviewHeight = navigation.VideoParameter.SubCamaraRotateHeight =height ;

            #endregion preview version

            // Border sizes are recomputed only after both new sizes are stored, so they are based
            // on the new preview.
            navigation.VideoParameter.CalculationAllBorderSize();

            // The sub camera is set up again with the page's toolbar angle. Convert.ToInt32 rounds
            // a fractional angle to the nearest whole number, with halves going to the even
            // number.
            navigation.VideoParameter.InitilizationSubCamera(navigation.VideoManager, Convert.ToInt32(navigation.ToolBarParameter.Angle));
        }

        /// <summary>
        /// PushEvent
        /// </summary>
        /// <param name="mainVm"></param>
        /// <param name="eventArg"></param>
        private static void PushEvent(MainViewModel mainVm, SelectionChangedEventArgs eventArg)
        {
            // With no page selected there is nothing to publish, and none of the display flags
            // below change.
            if (mainVm.SelectedNavigation == null) { return; }
            NavigationSelectionChangedEventArgs arg = new NavigationSelectionChangedEventArgs();
            // The previous page is the first removed item of the selection change. With no removed
            // item, PreNavigation keeps its default value and only the log line records the
            // missing page.
            if (eventArg != null && eventArg.RemovedItems != null && eventArg.RemovedItems.Count > 0)
            {
                BaseNavigationViewModel preNavigation = eventArg.RemovedItems[0] as BaseNavigationViewModel;
                arg.PreNavigation = preNavigation.Navigation;
                LogHelper.LogInfo("Navigation changed PreNavigation:" + preNavigation.Navigation.ToString());
            }
            else
            {
                LogHelper.LogInfo("Navigation changed PreNavigation is null");
            }
            // The advert page hides both the detail pane and the navigation pane; every other page
            // shows both.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.ADVERT)
            {
                mainVm.IsShowDetail = false;
                mainVm.IsShowNavigation = false;
            }
            else
            {
                mainVm.IsShowDetail = true;
                mainVm.IsShowNavigation = true;
            }
            // Exactly one of IsVisitor, IsVisualizer and IsNormal ends up true. A5 cropping
            // changes only when entering or leaving the visitor page. Example: Photo to Visitor
            // turns it on, Visitor to Document turns it off, and Photo to Document leaves it
            // unchanged.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Visitor)
            {

                mainVm.IsVisitor = true;
                mainVm.IsVisualizer = false;
                mainVm.IsNormal = false;
                if (arg.PreNavigation != NavigationEnum.Visitor)
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.SetA5CropType(true, mainVm);
                }
            }
            else
            {
                if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Visualizer)
                {
                    mainVm.IsVisitor = false;
                    mainVm.IsVisualizer = true;
                    mainVm.IsNormal = false;
                }
                else
                {
                    mainVm.IsVisitor = false;
                    mainVm.IsVisualizer = false;
                    mainVm.IsNormal = true;
                }
                if (arg.PreNavigation == NavigationEnum.Visitor)
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.SetA5CropType(false, mainVm);
                }
            }
            // Only the translator page in the normal display type swaps the temp file list for the
            // new-word view; every other case shows the temp file list.
            if (mainVm.SelectedNavigation.Navigation == NavigationEnum.Translator && mainVm.DisplayType == SoltarixDisplayType.Normal)
            {
                mainVm.TempFileVisible = Visibility.Collapsed;
                mainVm.NewWordViewVisible = Visibility.Visible;
            }
            else
            {
                mainVm.TempFileVisible = Visibility.Visible;
                mainVm.NewWordViewVisible = Visibility.Collapsed;
            }
            // The event carries references to the selected page's own parameter objects, so
            // subscribers read and change the same objects the page uses.
            arg.Navigation = mainVm.SelectedNavigation.Navigation;
            arg.VideoParameter = mainVm.SelectedNavigation.VideoParameter;
            arg.NavigationParameter = mainVm.SelectedNavigation.NavigationParameter;
            arg.FolderParameter = mainVm.SelectedNavigation.FolderParameter;
            arg.ToolBarParameter = mainVm.SelectedNavigation.ToolBarParameter;
            arg.TempFileParameter = mainVm.SelectedNavigation.TempFileParameter;
            // Subscribers are told of the change first; cropping and the stop of auto capture
            // follow after publishing.
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Publish(mainVm, arg);
            // The camera crops as the new page does (CuerrentDeviceChanged again once a camera opens).
            mainVm.SelectedNavigation.SelectedCroppingChanged();
            // Any running timed or AI capture stops on every page switch, including when the new
            // page is the same kind as the old one.
            StopAutoCaptureTiming();

             // A page that is auto-translating on entry gets the mouse mode for figure translation
             // switched on in its toolbar.
             if(mainVm.SelectedNavigation.IsAutoFigTranslating)
            {
                mainVm.SelectedNavigation.ToolBarParameter.IsOpenMouseByFigTrans = true;
            }
        }

        /// <summary>
        /// Current file path changed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void FolderCurrentFilePathChanged(object sender, SoltaRix.EventHandlers.Folder.FolderPathChangedEventArg eventArg)
        {
            // The new path is stored on the page selected now, not on the page that raised the
            // change.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm == null) { return; }
            mainVm.SelectedNavigation.FolderParameter.CurrentFolderPath = eventArg.NewPath;
        }

        /// <summary>
        /// Loaded
        /// </summary>
        /// <param name="obj"></param>
        public static void Loaded(EventCommandParameter obj)
        {
            // The saved menu choice (0 full list, 1 hotkey only, 2 full list without hotkey)
            // decides which pages CreateViewModel builds.
            var mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            int selectMenu = LastSettingHelper.ReadValue<int>("Key_Setting_Menu");
            // BeginInvoke only queues this work, so the handle file, background init and update
            // start below run before the page list exists. Inside the queued work the order
            // matters: the list must be built before InitializedUI sizes and selects a page, and
            // the temp file recovery runs last over the finished list.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                CreateViewModel(mainVm, selectMenu);
                InitializedUI(mainVm, false);
                SystemEvents.SessionSwitch += SystemEvents_SessionSwitch;
                CheckAutoUpate();
                App.IsUIFinlished = true;
                // IsUIFinlished and the StartSing signal tell code waiting elsewhere that the main
                // UI is ready, after the pages have been built and selected.
                App.StartSing.Set();
                ViewModelLocator.GetInstance().RecoverTempFileManager.InitialzationTempFiles(mainVm.NavigationViewModels);
            }));
            if (ViewModelLocator.MainViewInstance != null)
            {
                // The main window's native handle is written to App.WindowHandlerTxt and deleted
                // again in WriteLastSetting, so the file exists while the app runs.
                // WindowInteropHelper gives IntPtr.Zero when the window has no native handle yet.
                IntPtr handle = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;
                FileHelper.WriteFile(App.WindowHandlerTxt, handle.ToString());

            }
            // Audio, OCR and the STR SDK start on a background task so startup does not wait for
            // them. Any exception there is logged with its stack trace and not raised further.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ViewModelLocator.GetInstance().VideoManagerViewModel.InitAudio(true);
                    CmOCRProcessHelper.Init();
                    // The STR layout file and OCR engine are loaded only when the upper-cased
                    // software name passes this name check; the layout file is loaded before the
                    // engine is started.
                    if (App.SoftwareModel.Soft_Name.ToUpper().Contains("DESKCAM"))
                    {
                        STRSDKHelper.clrLoadLayoutFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STR\\feature2"));
                        STRSDKHelper.init_ocr(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "STR"));
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex.Message + "\r\n" + ex.StackTrace);
                }
            });
            // The periodic update check starts only for the same software-name check and when
            // IsOpenUpdate is 1.
            if (App.SoftwareModel.Soft_Name.ToUpper().Contains("DESKCAM") && App.SoftwareModel.IsOpenUpdate == 1)
            {
                CheckUpdateSvc.Instance.Start();

            }
            // These two services start on the calling thread, after the background task has been
            // queued.
            FigTranslateSvc.Instance.Init();
            SpeechText.Instance.Init();
        }
        internal static void CheckAutoUpate()
        {

            try
            {
                // The handle is read here on the calling thread because a Window may only be used
                // from the thread that owns it; only the number is passed into the background
                // task. The catch covers reading the handle and starting the task, not errors
                // thrown inside the task.
                IntPtr winHanler = new WindowInteropHelper(ViewModelLocator.MainViewInstance).Handle;
                Task.Factory.StartNew(() =>
                {

                    IUpdateSoftware svc = IocContainer.Resolve<IUpdateSoftware>();
                    svc.CheckAutoUpdate(winHanler, true);

                });


            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }

        }
        /// <summary>
        /// Releases the camera when the session is locked and opens it again on unlock. The work
        /// runs on a background task after a one-second wait, so the event thread returns at once;
        /// other switch reasons do nothing.
        /// </summary>
        private static void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (videoManageVm == null) { return; }
            Task.Factory.StartNew(()=> { 
            Thread.Sleep(1000);
            
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    // A copy of the current device is kept in TmpDevice before release, because
                    // the unlock branch reopens the camera by that copy's PID and VID.
                    videoManageVm.TmpDevice = videoManageVm.MainDeviceScene.CurrentDevice.Clone();
                    videoManageVm.UinitForPowerChanged();
                    videoManageVm.MainDeviceScene.IsHasRelease = true;
                    LogHelper.LogInfo("system has Suspend");
                    break;
                case SessionSwitchReason.SessionUnlock:
                    LogHelper.LogInfo("system has Resume");
                    videoManageVm.ReOpenDeviceById(videoManageVm.TmpDevice.PID, videoManageVm.TmpDevice.VID);
                    videoManageVm.MainDeviceScene.IsHasRelease = false;
                    LogHelper.LogInfo("system has Resume");
                    break;
            }
            });
        }
        /// <summary>
        /// Same release and reopen steps as the session switch handler, but for power suspend and
        /// resume, and run at once on the calling thread with no wait.
        /// </summary>
        private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (videoManageVm == null) { return; }
            switch (e.Mode)
            {
                case PowerModes.Suspend:
                    videoManageVm.TmpDevice = videoManageVm.MainDeviceScene.CurrentDevice.Clone();
                    videoManageVm.UinitForPowerChanged();
                    videoManageVm.MainDeviceScene.IsHasRelease = true;
                    LogHelper.LogInfo("system has Suspend");
                    break;
                case PowerModes.Resume:
                    videoManageVm.ReOpenDeviceById(videoManageVm.TmpDevice.PID, videoManageVm.TmpDevice.VID);
                    videoManageVm.MainDeviceScene.IsHasRelease = false;
                    LogHelper.LogInfo("system has Resume");
                    break;
            }
        }

        internal static void PreviewKeyDown(EventCommandParameter obj)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.Space) && Keyboard.IsKeyDown(Key.LeftShift))
            {
            }
        }

        /// <summary>
        /// Sizes the video for all pages, makes sure each page's temp folder and current folder
        /// exist, and then selects a page. isSelectFirst true always selects the first page.
        /// </summary>
        internal static void InitializedUI(MainViewModel mainVm, bool isSelectFirst)
        {
            CalVideoParameter();
            foreach (BaseNavigationViewModel navigation in mainVm.NavigationViewModels)
            {
                PathHelper.CreateTemplePath(navigation.Navigation);
                PathHelper.CreateDictByNavigationPath(navigation.FolderParameter.CurrentFolderPath);
            }
            SetSelectNavigation(mainVm, isSelectFirst);
        }
        public static void CalVideoParameter()
            {
                
                // The preview resolution does not depend on the page, so every page gets the same
                // size. A missing resolution or a height of 0 ends the loop before any page
                // changes, so nothing is sized until the camera reports a resolution.
                foreach (BaseNavigationViewModel navigation in ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.NavigationViewModels)
                {

                    ResolutionModel resolution = ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentPreviewResolution;
                    if (resolution == null)
                    {
                        break;
                    }
                    if (resolution.Height == 0)
                    {
                        break;
                    }
                    int height = resolution.Height;
                    int width = resolution.Width;

                    CalculationVideoParameter(navigation, height, width);
                }
            }

        /// <summary>
        /// Starts or ends the capture progress mode. While DiskSpaceWarningViewModel reports too
        /// little disk space the event is ignored, so the mode stays as it was.
        /// </summary>
        public static void IsEnableMaxProcess(object arg1, IsEnableMaxProcEvetArgs arg2)
        {
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (DiskSpaceWarningViewModel.IsDiskSpaceNotEnough)
            {
                return;
            }
            mainVm.IsMaxEnabled = arg2.IsEnable;
            // The capture mode follows the selected page's timing mode.
            mainVm.VideoViewModel.VideoManagerViewModel.ChangeCaptureMode(arg2.IsEnable, mainVm.SelectedNavigation.NavigationParameter.Timing.TimingMode);
            // On start the capture state and progress value are cleared and the counters are shown
            // as text, e.g. 3 of 10 gives CurProcessNum "3" and AllProcessNum "10".
            if (arg2.IsEnable)
            {
                mainVm.VideoViewModel.VideoManagerViewModel.IsInCapture = false;
                mainVm.VideoViewModel.ProcessValue = null;
                mainVm.CurProcessNum = arg2.CurProcessNum.ToString();
                mainVm.AllProcessNum = arg2.AllProcessNum.ToString();
            }
            // The flag is handed to PauseDevice as it is: true pauses the main camera while
            // progress is shown, false lets it run again.
            mainVm.VideoViewModel.VideoManagerViewModel.MainDeviceScene.PauseDevice(arg2.IsEnable);
        }

        public static void VideoKeyButtonChangeEvent(object arg1, SoltaRix.EventHandlers.VideoManager.VideoKeyButtonDeviceChangeEventArgs arg2)
        {
            // The key button state is passed on before it is logged.
            ChangeBookNaviagtion(arg2.IsHaveKeyButton);

            LogHelper.LogInfo("Is key change to set KeyButton:" + arg2.IsHaveKeyButton);
        }

        private static void ChangeBookNaviagtion(bool isHaveKeyButton)
        {
        }

        public static void CreateViewModel(MainViewModel mainVm, int selectMenu)
        {
            // The flag stays true until the method ends, marking the rebuild as in progress.
            isCreateViewModel = true;
            // The old list is cleared before any page is created, so GroupModelByType, which
            // checks NavigationViewModels for existing pages, starts from an empty list on this
            // path.
            mainVm.NavigationViewModels.Clear();

            // The menu choice is stored on the main view model; NavigationCountChanged reads it
            // back and never adds pages when it is 1.
            mainVm.CurSelectSetMenuKey = selectMenu;

            string lanKey = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            // When IsOpenIdCardByChinese is 1, the ID card, STR and visitor pages are kept only
            // for the zh-cn language setting.
            bool isOpenIDCard = App.SoftwareModel.IsOpenIdCardByChinese == 1;
            List<NavigationEnum> navigationEnums = null;
            // The model group layout is used only for builds whose name contains GALVALIX and that
            // have IsShowModelGroup set to 1. It takes its list from the current group instead of
            // from the menu setting.
            bool isShowModelGroup = App.SoftwareModel.IsShowModelGroup == 1 && App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX");
            // In the group layout the enum list comes from the current group; otherwise it comes
            // from the menu choice.
            if (isShowModelGroup)
            {
                navigationEnums = CreateNaviagtionEnums2(mainVm) as List<NavigationEnum>;
            }
            else
            {
                navigationEnums = CreateNavigationEnums(selectMenu, mainVm) as List<SoltaRix.Enums.NavigationEnum>;
            }
            // On the hotkey-only menu the book page is added when a book button is found and the
            // list has no book page yet.
            if (selectMenu==1 && BookBottonHelper.CheckBookButton() && !navigationEnums.Any(o=>o==NavigationEnum.Book))
            navigationEnums.Add(NavigationEnum.Book);
            // The helper page is appended for menus 0 and 2 when IsHelpAsVM is 1; the hotkey-only
            // menu never gets it.
            if (selectMenu == 0 || selectMenu == 2)
            {
                if (App.SoftwareModel.IsHelpAsVM == 1)
                {
                    navigationEnums.Add(SoltaRix.Enums.NavigationEnum.Healper);
                }
            }

            List<BaseNavigationViewModel> copyNavigations = new List<BaseNavigationViewModel>();
            foreach (var navigationEnum in navigationEnums)
            {
                // A hotkey page is skipped when no hotkey settings were saved, since it would have
                // nothing to run.
                if (navigationEnum == SoltaRix.Enums.NavigationEnum.HotKey && LastSettingHelper.HotKeyLastsetting.Count == 0)
                {
                    continue;
                }
                if(isOpenIDCard && lanKey!= "zh-cn" && (navigationEnum==SoltaRix.Enums.NavigationEnum.IDCard || navigationEnum == SoltaRix.Enums.NavigationEnum.STR || navigationEnum == SoltaRix.Enums.NavigationEnum.Visitor))
                {
                    continue;
                }
                // A null result means the page is switched off in the saved settings. The book
                // page is created first and then dropped when no book button is present.
                BaseNavigationViewModel baseNavigationVm = CreateNavigationByConfigXml(navigationEnum);
                if(navigationEnum==NavigationEnum.Book && !BookBottonHelper.CheckBookButton())
                {
                    continue;
                }
                if (baseNavigationVm == null) { continue; }
                copyNavigations.Add(baseNavigationVm);
            }
            // OrderBy is stable, so pages with the same ConfigIndex keep the list order. Example:
            // Document 1, Photo 3, OCR 3 listed as Photo, Document, OCR ends as Document, Photo,
            // OCR.
            var configIndexOrder = copyNavigations.OrderBy(x => x.ConfigIndex);
            if (isShowModelGroup)
            {

                mainVm.IsShowModelGroup = true;
                // Both branches replace the collection with a new instance rather than filling the
                // cleared one.
                mainVm.NavigationViewModels = GroupModelByType(mainVm, configIndexOrder);

            }
            else
            {
                mainVm.IsShowModelGroup = false;

                mainVm.NavigationViewModels =new ObservableCollection<BaseNavigationViewModel>(configIndexOrder);
            }
            // For GALVALIX builds the advert page is fetched in the background when it is missing,
            // so startup does not wait for the network.
            if(App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX"))
            {
                // When no advert page was created from settings, one is fetched in the background
                // and appended later on the UI thread.
                if(!mainVm.NavigationViewModels.Any(o=>o.Navigation==NavigationEnum.ADVERT))
                {AddAdvertByAsync(mainVm); }
            }
            isCreateViewModel = false;
        }
        /// <summary>
        /// Group the model by type.
        /// </summary>
        /// <param name="copyNavigations">The copy navigations.</param>
        /// <returns></returns>
        private static ObservableCollection<BaseNavigationViewModel> GroupModelByType(MainViewModel vm, IOrderedEnumerable<BaseNavigationViewModel> copyNavigations)
        {
            // Keeps only the pages whose GroupTypes contain the current group type, in the given
            // order. Example: current group EducationModel with Photo tagged education and
            // Document tagged office keeps Photo only; a group type outside the three cases yields
            // an empty list.
            ObservableCollection<BaseNavigationViewModel> result = new ObservableCollection<BaseNavigationViewModel>();
            foreach (BaseNavigationViewModel item in copyNavigations)
            {
                switch (vm.CurGroupModel.GroupType)
                {
                    case NavigationGroupType.OfficeModel:
                        // A page already present in the live list is left out, which stops the
                        // same page from appearing twice.
                        if (item.GroupTypes.Contains(NavigationGroupType.OfficeModel)&&!vm.NavigationViewModels.Any(o=>o.Navigation==item.Navigation))
                            result.Add(item);
                        break;
                    case NavigationGroupType.EducationModel:
                        if (item.GroupTypes.Contains(NavigationGroupType.EducationModel) && !vm.NavigationViewModels.Any(o => o.Navigation == item.Navigation))
                            result.Add(item);
                        break;
                    case NavigationGroupType.BookScan:
                        if (item.GroupTypes.Contains(NavigationGroupType.BookScan) && !vm.NavigationViewModels.Any(o => o.Navigation == item.Navigation))
                            result.Add(item);
                        break;
                    default:
                        break;
                }

            }

            return result;
        }

        private static void AddAdvertByAsync(MainViewModel mainVm)
        {
            // Adverts are read only when an internet connection is found. The task's result is
            // true only when at least one advert came back; with no connection the list stays
            // empty and the result is false.
            List<AdvertContent> adverts = new List<AdvertContent>();
            Task.Factory.StartNew(() =>
            {
                if(HttpService.UpdateService.Instance.CheckInternetConnection())
                adverts = AdvertViewModelService.GetAdverts(0);
                if (adverts != null && adverts.Count > 0)
                    return true;
                return false;
            }).ContinueWith(res =>
            {
                if (res.Result)
                {
                    // The collection is bound to the UI, so the page is added on the dispatcher
                    // thread, and Invoke waits until that is done.
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        // The advert page is checked for again here and once more after it is
                        // created, because a page may have been added while the fetch ran.
                        if (!mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                        {
                            BaseNavigationViewModel adver = CreateNavigationByConfigXml(NavigationEnum.ADVERT);
                            ObservableCollection<BaseNavigationViewModel> advers = mainVm.NavigationViewModels;
                            if (adver != null && !mainVm.NavigationViewModels.Any(o => o.Navigation == NavigationEnum.ADVERT))
                            {
                               
                                // The page is appended in place to the current collection, so
                                // bound views see it at the end of the list.
                                advers.Add(adver);
                                IOrderedEnumerable<BaseNavigationViewModel> configIndexOrder = advers.OrderBy(x => x.ConfigIndex);
                            }
                        }
                    }));
                      
                      }
            });
        
        }

        /// <summary>
        /// Fixed page list for each group: office has six pages, education three, book scan only
        /// the book page. Any other group gives an empty list. The list is returned as a List, so
        /// the as cast in CreateViewModel succeeds.
        /// </summary>
        private static IEnumerable<NavigationEnum> CreateNaviagtionEnums2(MainViewModel mainVm)
        {
            List<SoltaRix.Enums.NavigationEnum> navigationEnums = new List<NavigationEnum>();
            if (mainVm.CurGroupModel.GroupType == NavigationGroupType.OfficeModel)
            {
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.HotKey,
                            NavigationEnum.Document,
                            NavigationEnum.Barcode,
                    NavigationEnum.OCR,
                    NavigationEnum.STR,
                    NavigationEnum.Visitor
                        };
            }
            else if (mainVm.CurGroupModel.GroupType == NavigationGroupType.EducationModel)
            {
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.Photo,
                    NavigationEnum.Visualizer,
                    NavigationEnum.Translator,
                };
            }
            else if (mainVm.CurGroupModel.GroupType == NavigationGroupType.BookScan)
            {
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.Book,
                };
            }
            return navigationEnums;

        }
        /// <summary>
        /// IsOnlyHaveHotKeyNavigation is reset on each call and set again only for the hotkey-only
        /// menu.
        /// </summary>
        private static IEnumerable<NavigationEnum> CreateNavigationEnums(int selectMenu, MainViewModel mainVm)
        {
            mainVm.IsOnlyHaveHotKeyNavigation = false;
            List<NavigationEnum> navigationEnums = new List<SoltaRix.Enums.NavigationEnum>();
            // Menu 0 lists all fifteen pages including the hotkey page. The order here does not
            // decide the shown order, since CreateViewModel sorts by ConfigIndex.
            if (selectMenu == 0)
            {
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.HotKey,
                            NavigationEnum.Photo,
                            NavigationEnum.Document,
                            NavigationEnum.Book,
                            NavigationEnum.Barcode,
                        NavigationEnum.IDCard,
                            NavigationEnum.Email,
                            NavigationEnum.Photocopy,
                            NavigationEnum.Video,
                            NavigationEnum.IDDocument,
                            NavigationEnum.OCR,
                            NavigationEnum.Visualizer,
                            NavigationEnum.STR,
                          NavigationEnum.Visitor,
                          NavigationEnum.Translator
                };
            }
            else if (selectMenu == 1)
            {
                mainVm.IsOnlyHaveHotKeyNavigation = true;
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.HotKey
                };
            }
            else if (selectMenu == 2)
            {


                // Menu 2 is menu 0 without the hotkey page. Any menu value other than 0, 1 and 2
                // gives an empty list.
                navigationEnums = new List<SoltaRix.Enums.NavigationEnum>()
                {
                    NavigationEnum.Photo,
                            NavigationEnum.Document,
                            NavigationEnum.Book,
                            NavigationEnum.Barcode,
                              NavigationEnum.IDCard,
                            NavigationEnum.Email,
                            NavigationEnum.Photocopy,
                            NavigationEnum.Video,
                            NavigationEnum.IDDocument,
                            NavigationEnum.OCR,
                            NavigationEnum.Visualizer,
                            NavigationEnum.STR,
                          NavigationEnum.Visitor,
                          NavigationEnum.Translator
                };
            }
            return navigationEnums;


        }

        public static BaseNavigationViewModel CreateNavigationByConfigXml(NavigationEnum navigationEnum)
        {

            BaseNavigationViewModel navigationVm = null;

            // A page is created only when its saved type key names the same enum and its visible
            // key is 1. Example: for Photo the keys read are "Photo_Type_Key" and
            // "Photo_IsVisible_Key". In every other case null is returned and callers drop the
            // page.
            if (LastSettingHelper.ReadValue<SoltaRix.Enums.NavigationEnum>(navigationEnum.ToString() + "_Type_Key") == navigationEnum)
            {
                if (LastSettingHelper.ReadValue<int>(navigationEnum.ToString() + "_IsVisible_Key") == 1)
                {
                    // The view model is made on the dispatcher thread, so it is created there even
                    // when this runs from a background thread; Invoke blocks until it exists.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        navigationVm = NavigationHelper.GetNavigationViewByEnum(navigationEnum);
                    }));
                }
            }

            if (navigationVm != null)
            {
                // The sort index and name key come from the same saved settings. The advert page
                // uses the advert service's title, while other pages look their title up by name
                // key in the current language.
                navigationVm.ConfigIndex = LastSettingHelper.ReadValue<int>(navigationEnum.ToString() + "_Index_Key");
                navigationVm.NameKey = LastSettingHelper.ReadValue<string>(navigationEnum.ToString() + "_Name_Key");
                if(navigationVm is AdvertViewModel)
                {
                    navigationVm.Title = AdvertViewModelService.AdvertViewTitle;
                }
                else
                {
                    navigationVm.Title = LanguageSetHelper.GetLanguage(navigationVm.NameKey);
                }


            }
            return navigationVm;
        }

      /// <summary>
      /// Reports the device and license to BindingLincenseCodeUrl for GALVALIX builds only. The
      /// request is sent without waiting, and a failure is only logged. The auth code comes from
      /// the STR export service, or from the saved setting when that is empty.
      /// </summary>
      private static  void BindingLicenceCode()
        {
            if(App.SoftwareModel.Soft_Name.ToUpper().Contains("GALVALIX"))
            {
                // Device IDs, MAC and local IP are read here on the calling thread; only the
                // finished URL goes to the background task.
                VideoManagerViewModel videoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                string url = App.SoftwareModel.BindingLincenseCodeUrl;
                if (videoManagerVm.MainDeviceScene.CurrentDevice != null && !string.IsNullOrEmpty(url))
                {
                    string vid = videoManagerVm.MainDeviceScene.CurrentDevice.VID;
                    string pid = videoManagerVm.MainDeviceScene.CurrentDevice.PID;
                    string sn = videoManagerVm.MainDeviceScene.CurrentDevice.SN;
                    string mac = App.MacString;
                    string ip = HttpService.UpdateService.Instance.GetLocalIP();
                    string code = "";
                    if (string.IsNullOrEmpty(STRExportSvc.Instance.AuthCode))
                        code = LastSettingHelper.ReadValue<string>("STR_AuthCode");
                    else
                        code = STRExportSvc.Instance.AuthCode;
                    // Values are appended as they are, so the configured URL must already end
                    // where a query parameter can follow.
                    url = url + "code=" + code + "&vid=" + vid + "&pid=" + pid + "&mac=" + mac + "&sn=" + sn + "&ip=" + ip;
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The reply is not checked; only an exception during the request
                            // reaches the log.
                            string hitValue = HttpService.UpdateService.Instance.Get(url);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError("BindingLicenceCode timeout:" + ex.Message);
                        }
                    });
                }
            }
        }
        public static void CuerrentDeviceChanged(object sender, VideoCuerrentDeviceChangedEventArg arg)
        {
            // Device change events that arrive before the main window has loaded are ignored.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                VideoManagerViewModel videoManagerVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                // The licence report starts before the UI work is queued below.
                BindingLicenceCode();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A null device model means no camera is present, so rotation and book key
                    // handling are skipped while the other steps still run.
                    if (arg.CurDeviceModel != null)
                        RotateVideoByVersion();
                    CommandManager.InvalidateRequerySuggested();
                    if (arg.CurDeviceModel != null)
                    {
                        if (videoManagerVm.MainDeviceScene.IsHaveBookDevice)
                        {
                            ChangeBookNaviagtion(true);
                            LogHelper.LogInfo("IsHaveBookDevice to set KeyButton");
                        }
                        else
                        {
                            ChangeBookNaviagtion(videoManagerVm.IsHasKeyButton);
                            LogHelper.LogInfo("IsNoBookDevice but IsHasKeyButton" + videoManagerVm.IsHasKeyButton + " to set KeyButton");
                        }
                    }
                    // When a camera is open, the selected page applies its cropping and sets its
                    // text-to-speech output format: forced on when IsAllDeiveceOpenTTS is 1,
                    // otherwise following whether the camera supports light control.
                    BaseNavigationViewModel navigationelmVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
                    if (videoManagerVm != null && videoManagerVm.MainDeviceScene.CurrentDevice != null)
                    {
                        if (navigationelmVm != null)
                        {
                            // The camera opened crops as the page shown does.
                            navigationelmVm.SelectedCroppingChanged();
                            if (App.SoftwareModel.IsAllDeiveceOpenTTS == 1)
                            {
                                navigationelmVm.UpdateOutPutFormatByTTS(true);
                            }
                            else
                            {
                                navigationelmVm.UpdateOutPutFormatByTTS(videoManagerVm.MainDeviceScene.IsSupportLightCtrl);
                            }

                        }
                    }
                    // The book scan group can be chosen only while a book device or a key button
                    // is present.
                    if (videoManagerVm.MainDeviceScene.IsHaveBookDevice || videoManagerVm.IsHasKeyButton)
                    {
                        mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan).ItemIsEnable = true;
                    }
                    else
                    {
                        mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan).ItemIsEnable = false;
                    }
                    // The device status is worked out last, after the page and group updates.
                    SetDeviceStatus(videoManagerVm, mainVm);
                }));
            }
        }

        private static void RotateVideoByVersion()
        {
            // Pages flagged IsRotateByVersion take the A4 rotate angle from the IRotateAngle
            // service; other pages keep their angle.
            var mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            foreach (SoltaRix.ViewModels.NavigationBar.BaseNavigationViewModel nav in mainVm.NavigationViewModels)
            {
                if (nav.IsRotateByVersion)
                {
                    nav.ToolBarParameter.Angle = IocContainer.Resolve<SoltaRix.Services.VideoView.IRotateAngle>().GetRotateAngleForA4(0);
                }
            }
        }

        /// <summary>
        /// Writes the language, the main view model's settings and the settings window's values,
        /// then unloads the last settings once every writer is done.
        /// </summary>
        public static void WriteLastSettings()
        {
            // writer last paramter
            LastSettingHelper.WriteValue("Key_SelectedLanguageKey", LanleVel.MVVM.Framework.LanguageHelper.CurrentLanguage);
            WriteLastSetting();
            ViewModels.Services.SubWindows.SettingsService.WriteLastSetting();
            LastSettingHelper.UnloadLastSetting();
        }
        public static void TempFileScanCapture(object sender, SoltaRix.EventHandlers.TempFile.TempFileScanCaptureEventArg eventArg)
        {
            // A capture request from the temp file list reaches the selected page only when that
            // page implements IScanCapture; other pages ignore it.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            IScanCapture scanCapture = mainVm.SelectedNavigation as IScanCapture;
            if (scanCapture != null)
            {
                scanCapture.ScanCapture();
            }
        }
        /// <summary>
        /// Cleared while DeviceInitSucess runs the disk space check, so KeyCapture refuses captures
        /// until that check ends.
        /// </summary>
        public static bool IsCanCapture = true;

        /// <summary>
        /// KeyCapture
        /// </summary>
        public static void KeyCapture()
        {
            // The capture is refused when the flag is cleared, no video is shown, or there is no
            // licence; the refusal is logged.
            if (!IsCanCapture || !ViewModelLocator.GetInstance().VideoViewModel.VideoManagerViewModel.MainDeviceScene.IsVideoShow
                || !ViewModelLocator.GetInstance().VideoViewModel.VideoManagerViewModel.IsLicense)
            {
                LogHelper.LogInfo("app is busy,can't capture");
                return;
            }
            try
            {
                MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
                BaseNavigationViewModel baseNavigation = mainVm.SelectedNavigation;
                // A page that is running a timed capture ignores further key presses.
                if (baseNavigation.IsTiming) return;
                if (mainVm.SelectedNavigation is HotKeyNavigationViewModel)
                {
                    LogHelper.LogInfo("begin hotkey key capture");
                    HotKeyNavigationViewModel hotKeyNav = mainVm.SelectedNavigation as HotKeyNavigationViewModel;
                    // The hotkey page runs its configured action with an empty string argument.
                    hotKeyNav.ExcuteActionForHotKey(string.Empty);
                }
                else
                {
                    LogHelper.LogInfo("begin key capture");
                    NotHotkeyNavigation(baseNavigation, mainVm);
                }

            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        private static void NotHotkeyNavigation(BaseNavigationViewModel baseNavigation, MainViewModel mainVm)
        {
            // Manual timing runs one capture with the page's own parameters. Any other timing mode
            // starts the page's timed capture instead.
            if (baseNavigation.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                IFunction function = mainVm.SelectedNavigation;
                if (function == null) { return; }
                function.ExcuteAction(baseNavigation.Navigation, baseNavigation.NavigationParameter, baseNavigation.ToolBarParameter, null);
            }
            else
            {
                baseNavigation.StartCapture();
            }
        }

        private static void SetSelectNavigation(MainViewModel mainVm, bool isSelectFirst)
        {
            NavigationEnum selectedNavigation;
            // A page name set in ToSetNavigation wins over the saved one and is cleared, so it
            // applies only once. Enum.Parse throws when the name is not a NavigationEnum member.
            if (!string.IsNullOrEmpty(mainVm.ToSetNavigation))
            {
                selectedNavigation = (NavigationEnum)Enum.Parse(typeof(NavigationEnum),
               mainVm.ToSetNavigation);
                mainVm.ToSetNavigation = null;
            }
            else
            {
                selectedNavigation = LastSettingHelper.ReadValue<NavigationEnum>("Key_SelectedNavigationKey");
            }

            // With no pages built, a document page is added so there is always something to
            // select.
            if (mainVm.NavigationViewModels == null || mainVm.NavigationViewModels.Count <= 0)
            {
                BaseNavigationViewModel navigation = NavigationHelper.GetNavigationViewByEnum(NavigationEnum.Document);
                mainVm.NavigationViewModels.Add(navigation);
            }
            BaseNavigationViewModel currentNavigation = mainVm.NavigationViewModels.
                FirstOrDefault(x => x.Navigation == selectedNavigation);
            // A missing saved page, a saved OCR page, or isSelectFirst all select the first page
            // in the list. Example: saved Visitor while visitor pages are filtered out for the
            // language gives the first page.
            if (currentNavigation == null || currentNavigation.Navigation == NavigationEnum.OCR || isSelectFirst)
            {
                mainVm.SelectedNavigation = mainVm.NavigationViewModels.FirstOrDefault();
            }
            else
            {
                mainVm.SelectedNavigation = currentNavigation;
            }
        }
        /// <summary>
        /// Stops the automatic capture timing.
        /// </summary>
        public static void StopAutoCaptureTiming()
        {
            // Auto capture timing is turned off through the event aggregator with no sender, and
            // then any AI capture on the hotkey page is cancelled.
            EventAggregator<SoltaRix.EventHandlers.VideoManager.VideoAutoCaptureTimingStateChangedEventArg>.Instance.Publish(null,
                     new SoltaRix.EventHandlers.VideoManager.VideoAutoCaptureTimingStateChangedEventArg { TimingState = false });
            // cancel hot ai
            ViewModelLocator.GetInstance().HotKeyNavigationViewModel.CancelAICapture(null);
        }
        internal static void NavigationCountChanged(MainViewModel mainVm, int type, NavigationEnum navigationEnum)
        {
            // Type 0 adds a page, type 1 removes it, and any other type does nothing.
            if (type == 0)
            {
                // A page is added only when the list exists, is not empty and lacks it, and the
                // hotkey-only menu is not in use. Example: with CurSelectSetMenuKey 1 nothing is
                // ever inserted here.
                if (!(mainVm.NavigationViewModels != null && !mainVm.NavigationViewModels.Any(s => s.Navigation == navigationEnum)
                    && mainVm.NavigationViewModels.Count != 0)
                    || mainVm.CurSelectSetMenuKey == 1)
                    return;
                InsertNavigation(navigationEnum, mainVm);


            }
            else if (type == 1)
            {
                if (mainVm.NavigationViewModels != null)
                {
                    if (mainVm.NavigationViewModels.Any(s => s.Navigation == navigationEnum))
                    {
                        // Only the first page with that enum is removed.
                        BaseNavigationViewModel removeVM = mainVm.NavigationViewModels.First(s => s.Navigation == navigationEnum);
                        mainVm.NavigationViewModels.Remove(removeVM);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the navigation.
        /// </summary>
        /// <param name="navigationEum">The navigation eum.</param>
        /// <param name="mainVm">The MainVm.</param>
        private static void InsertNavigation(NavigationEnum navigationEum, MainViewModel mainVm)
        {

           
            // A page switched off in the saved settings yields null, and nothing is inserted.
            BaseNavigationViewModel navigationVm = CreateNavigationByConfigXml(navigationEum);
            if (navigationVm != null)
            {
                int insertIndex = 0;
                // The page goes before the first page with a larger ConfigIndex, which keeps the
                // list sorted. Example: indexes 1, 3, 5 and a new page with 4 places it at
                // position 2; a page with an equal index goes after the existing one.
                BaseNavigationViewModel targetNav = mainVm.NavigationViewModels.FirstOrDefault(s => s.ConfigIndex > navigationVm.ConfigIndex);
                if (targetNav != null)
                {
                    insertIndex = mainVm.NavigationViewModels.IndexOf(targetNav);
                    if (insertIndex == -1)
                    {
                        insertIndex = 0;
                    }

                    mainVm.NavigationViewModels.Insert(insertIndex, navigationVm);
                }
                else
                {
                    // With no larger index, the page goes just before the advert page so the
                    // advert stays last, or at the end when there is no advert page.
                    if (mainVm.NavigationViewModels.Any(o=>o.Navigation==NavigationEnum.ADVERT))
                    {
                        BaseNavigationViewModel adver = mainVm.NavigationViewModels.FirstOrDefault(o => o.Navigation == NavigationEnum.ADVERT);
                        int advertindex = mainVm.NavigationViewModels.IndexOf(adver);
                        mainVm.NavigationViewModels.Insert(advertindex, navigationVm);
                    }
                    else
                    {
                        mainVm.NavigationViewModels.Add(navigationVm);
                    }
                    
                    
                }

                // The temp folder is created only when a page is selected and no process folder
                // exists yet for this page.
                if (mainVm.SelectedNavigation != null)
                    if (string.IsNullOrEmpty(PathHelper.GetProcessDirByNavigationEnum(navigationEum)))
                        PathHelper.CreateTemplePath(navigationEum);
            }
        }

        /// <summary>
        /// Menu item changed 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void MenuSettingChanged(object sender, SoltaRix.EventHandlers.NavigationBar.NavigationOptionWidthChangedEventArg eventArg)
        {
        }

        #region  set group type

        /// <summary>
        /// Sets the type of the group.
        /// </summary>
        public static void SetGroupType()
        {
            // Rebuilds the list with menu choice 0 and always selects the first page. This also
            // stores 0 as the current menu key.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            CreateViewModel(mainVm, 0);
            InitializedUI(mainVm, true);
           
        }

        /// <summary>
        /// Returns true when the app got no start parameters or only empty ones, and false as soon
        /// as one non-empty parameter is found.
        /// </summary>
        private static bool GetOutPathIsNull()
        {
            string outPath = null;
            if (App.StartParamters == null)
                return true;
            foreach (string path in App.StartParamters)
            {
                if (!string.IsNullOrEmpty(path))
                {
                    outPath = path;
                    break;
                }
            }

            if (string.IsNullOrEmpty(outPath))
                return true;
            return false;
        }
        #endregion
        #region last setting

        /// <summary>
        /// Writes the last setting.
        /// </summary>
        public static void WriteLastSetting()
        {

            // When the app was started with a non-empty parameter nothing is saved, and the window
            // handle file is not deleted either.
            if (!GetOutPathIsNull()) return;
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            if (mainVm.SelectedNavigation == null) { return; }
            // The selected page, preview size, light flag and group index are saved only when the
            // selected page allows it; the per-page writes below run in either case.
            if (mainVm.SelectedNavigation.IsCanWriteLastSetting)
            {
                LastSettingHelper.WriteValue("Key_SelectedNavigationKey", mainVm.SelectedNavigation.Navigation);

                if (mainVm.SelectedNavigation.VideoManager != null && mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution != null)
                {
                    LastSettingHelper.WriteValue("Key_Software_PreviewWidth", mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width);
                    LastSettingHelper.WriteValue("Key_Software_PreviewHeight", mainVm.SelectedNavigation.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);
                }
                    LastSettingHelper.WriteValue("Key_IsOpenLight", mainVm.SelectedNavigation.ToolBarParameter.IsOpenLightCrt);

                // IndexOf gives -1 when the current group is not in GroupModels. DeviceInitSucess
                // later reads this value and compares it with 2.
                int groupIndex = mainVm.GroupModels.IndexOf(mainVm.CurGroupModel);
                LastSettingHelper.WriteValue("Key_GroupTypeIndex", groupIndex);
            }

            // Each page type saves its own settings: some through static services, some through
            // locator singletons, and the visualizer through its own instance. Page types not
            // listed here save nothing.
            foreach (BaseNavigationViewModel navigationViewModel in mainVm.NavigationViewModels)
            {
                switch (navigationViewModel.Navigation)
                {
                    case NavigationEnum.Photo:
                        PhotoNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Document:
                        DocumentNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Video:
                        VideoNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Photocopy:
                        PhotocopyNavigationViewModelServices.WriteLastSetting();
                        break;
                    case NavigationEnum.Email:
                        EmailNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Barcode:
                        BarcodeNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.IDCard:
                        IdCardNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Book:
                        BookNavigtionViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.HotKey:
                        HotKeyNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.IDDocument:
                        IDDocumentNavigationViewModelService.WriteLastSetting();
                        break;
                    case NavigationEnum.Visualizer:

                        VisualizerNavigationViewModelService.WriteLastSetting(navigationViewModel as VisualizerNavigationViewModel);
                        break;
                    case NavigationEnum.STR:

                        ViewModelLocator.GetInstance().sTRNavigationViewModel.WriteLastSetting();

                        break;
                    case NavigationEnum.Visitor:
                        ViewModelLocator.GetInstance().VisitorViewModel.WriteLastsetting();
                        break;
                    case NavigationEnum.Translator:
                        ViewModelLocator.GetInstance().TranslatorViewModel.WriteLastSetting();
                        break;
                    default:
                        break;
                }
            }
            // The handle file written in Loaded is removed once the settings are saved.
            FileHelper.DeleteFile(App.WindowHandlerTxt);

        }
        #endregion
        /// <summary>
        /// Systems the events_ display settings changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        public static void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            try
            {
                // The window list, main window and screen service are taken on the calling thread
                // before the background task starts.
                WindowCollection currentOpenWindows = Application.Current.Windows;                
                Window mainWin = ViewModelLocator.MainViewInstance;
                IScreen multiSrceen = IocContainer.Resolve<IScreen>();
                // The work runs in two UI steps with a two-second wait between them on a
                // background thread, so the UI is not blocked while the display settles. The first
                // step hides the main border and resets the window to its minimum and normal size.
                Task.Factory.StartNew(() =>
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        try
                        {
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Collapsed;
                            if (mainWin is CustomResizeWindow)
                            {
                                (mainWin as CustomResizeWindow).SetMinSize();
                                (mainWin as CustomResizeWindow).SetNoramlSize();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }
                    });
                    Thread.Sleep(2000);
                    ApplicationHelper.Invoke(() =>
                    {
                        try
                        {
                            // The second step shows the border again, puts the main window in full
                            // screen through the screen service and records it as maximized.
                            ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Visible;
                            multiSrceen.SetWindowToFullScreen(mainWin);
                            CustomResizeWindow.IsMaximized = true;
                            // Every other open window gets the mask of the main window and is
                            // switched to normal and back to maximized, so it is maximized again
                            // for the new display layout.
                            foreach (var window in currentOpenWindows)
                            {
                                if (window is MainView)
                                    continue;

                                Window win = window as Window;
                                if (win == null) { return; }
                                RegionHelper.SetMaskWithWindow(ViewModelLocator.MainViewInstance, win);
                                win.WindowState = System.Windows.WindowState.Normal;
                                win.WindowState = System.Windows.WindowState.Maximized;
                            }
                        }
                        catch(Exception ex)
                        {
                            LogHelper.LogError(ex);
                        }

                    });

                });

            }
            catch (Exception ex)
            {
                // This catch covers only the setup before the task; it makes the main border
                // visible again and logs the message.
                ApplicationHelper.Invoke(() =>
                {
                    ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.MainBorderVisibility = Visibility.Visible;
                });
                LogHelper.LogInfo(ex.Message);
            }
        }

        public static void TempFileDeleteImage(object sender, SoltaRix.EventHandlers.TempFile.TempFileDeleteImageEventArg arg)
        {
            // A delete from the temp file list reaches the selected page only when it implements
            // IDeleteImageFromWaitProcessList.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            IDeleteImageFromWaitProcessList svc = mainVm.SelectedNavigation as SoltaRix.Services.Navigation.IDeleteImageFromWaitProcessList; ;
            if (svc != null) svc.DeleteImage(arg.DeletePath);
        }

        private static void SetDeviceStatus(VideoManagerViewModel videoManageVm, MainViewModel mainVm)
        {
            // A failed video start counts as busy, ahead of everything else. With no main camera
            // the status is OnlySubDevice when sub cameras exist and IsUseOnlySubCamera is 1, else
            // NoDevice. Example: 0 main and 2 sub cameras with the flag at 0 gives NoDevice.
            VideoManagerStatus DeviceStatus = VideoManagerStatus.Normal;
            if (videoManageVm.MainDeviceScene.ErrorCode == CmCaptureErrorCodeEnum.ERR_STARTVIDEOFAILD)
            {
                DeviceStatus = VideoManagerStatus.DeviceBusy;
            }
            else if (videoManageVm.MainDeviceScene.DeviceCollection.Count <= 0)
            {
                if (videoManageVm.SubDevice.DeviceCollection != null && videoManageVm.SubDevice.DeviceCollection.Count > 0 && App.SoftwareModel.IsUseOnlySubCamera == 1)
                {
                    DeviceStatus = VideoManagerStatus.OnlySubDevice;
                }
                else
                {
                    DeviceStatus = VideoManagerStatus.NoDevice;
                }
            }

            // The status is published only when it differs from the one shown, so repeated device
            // events do not send the same status again.
            if (mainVm.VideoViewModel.DeviceStatus != DeviceStatus)
            {
                EventAggregator<SoltaRix.EventHandlers.VideoManager.VideoBeforeOptionEventArgs>.Instance.Publish(null,
               new SoltaRix.EventHandlers.VideoManager.VideoBeforeOptionEventArgs { Status= DeviceStatus});
            }
        }
        /// <summary>
        /// Set only at the end of a successful DeviceInitSucess, after which later init events
        /// return at once.
        /// </summary>
        public static bool IsLoad = false;
        public static void DeviceInitSucess(object sender, SoltaRix.EventHandlers.VideoManager.DeviceInitSucessEventArg eventArg)
        {
            VideoManagerViewModel videoManageVm = ViewModelLocator.GetInstance().VideoManagerViewModel;
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            // Device change and key reception handlers are registered on each call before the try
            // block, until IsLoad becomes true.
            if (IsLoad) return;
            videoManageVm.RegisterDeviceChanged();
            videoManageVm.RegisterKeyRecept();
            mainVm.StatusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;
            try
            {
                
                SetDeviceStatus(videoManageVm, mainVm);
                CalVideoParameter();
                // When IsRotateAngleForA4 is 1, the selected page's sub camera is set up again at
                // 90 degrees after the general sizing.
                if (App.SoftwareModel.IsRotateAngleForA4 == 1)
                {
                    mainVm.SelectedNavigation.VideoParameter.InitilizationSubCamera(videoManageVm, 90);
                }
                // The book scan group is enabled while a book device or key button is present. The
                // saved group index 2 is restored as the current group only when the group layout
                // is on and that group is not already current; e.g. saved 2 with current 0
                // switches to book scan.
                if (videoManageVm.MainDeviceScene.IsHaveBookDevice || videoManageVm.IsHasKeyButton)
                {
                    NavigationGroupModel bookScanGroup = mainVm.GroupModels.FirstOrDefault(o => o.GroupType == NavigationGroupType.BookScan);
                    if (bookScanGroup != null)
                    {
                        bookScanGroup.ItemIsEnable = true;
                        int index = LastSettingHelper.ReadValue<int>("Key_GroupTypeIndex");
                        if (App.SoftwareModel.IsShowModelGroup == 1 && mainVm.GroupModels.Count > 0 && index == 2 && index != mainVm.GroupModels.IndexOf(mainVm.CurGroupModel))
                        {
                            mainVm.CurGroupModel = bookScanGroup;
                        }

                    }
                }
                if (mainVm.SelectedNavigation.Navigation != NavigationEnum.Visualizer)//设备初始化的时候重一遍，不然visual已经修改的值被冲掉的changeVisualizerResolution会出问题
                {
                    EventAggregator<VideoShowChangedArg>.Instance.Publish(null,
                       new VideoShowChangedArg { IsShow = true });
                }
                // Captures are refused while the disk space check runs. IsLoad is set only after
                // every step succeeds, so an exception leaves it false and the next init event
                // runs the whole setup again.
                IsCanCapture = false;
                DiskManagerHelper.DiskSpaceProc(mainVm.SelectedNavigation);

                IsCanCapture = true;
                IsLoad = true;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
        internal static void IsDoubleCamera(object arg1, SoltaRix.EventHandlers.VideoManager.IsDoubleCameraEventArgs arg2)
        {
 
            // With two cameras, pages that are not visualizer-type switch to A3. Their A3/A4
            // toggle shows in the toolbar when IsShowA3InTab is 0, or the choice moves into the
            // tab when it is 1. Visualizer pages, or all pages with one camera, hide the toggle.
            MainViewModel mainVm = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel;
            foreach (BaseNavigationViewModel navigation in mainVm.NavigationViewModels)
            {
                if (arg2.IsDoubleCamera && !(navigation.NavigationParameter.ResolutionType == ResolutionTypeEnum.VisualizerType))
                {
                    navigation.ToolBarParameter.ChangA3A4Visibility = App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed;
                    navigation.VideoParameter.A3A4ImageVisible = App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed;
                    navigation.IsShowA3InTab = App.SoftwareModel.IsShowA3InTab == 1 ;
                    navigation.ToolBarParameter.IsA3OrA4 = true;
                    navigation.IsShowA3 = true;
                    navigation.IsShowA4 = false;
                }
                else
                {
                    navigation.ToolBarParameter.ChangA3A4Visibility = Visibility.Collapsed;
                    navigation.VideoParameter.A3A4ImageVisible = Visibility.Collapsed;
                    navigation.IsShowA3InTab = false;
                }
            }
            // Only the two-camera case changes the video view, showing A3 and hiding A4; with one
            // camera both stay as they were.
            if (arg2.IsDoubleCamera)
            {
                ViewModelLocator.GetInstance().VideoViewModel.A3Visible = Visibility.Visible;
                ViewModelLocator.GetInstance().VideoViewModel.A4Visible = Visibility.Collapsed;
            }
        }
    }
}
