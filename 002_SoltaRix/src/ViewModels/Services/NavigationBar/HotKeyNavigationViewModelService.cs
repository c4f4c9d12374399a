/*
 * Keeps a bar of hot-key presets, each a saved set of capture settings tied to its own navigation
 * view model, and routes clicks on the bar to capture, timed capture, export and the preset
 * settings dialog. InitializedModel builds every preset from the saved hot-key settings, registers
 * a view model per preset in BaseNavigationDic, and restores the saved bar order, so it must run
 * before any click is handled. A click is debounced, passed to the UI dispatcher, checked against
 * processing in other presets, and then makes the clicked preset current by pointing the hot-key
 * view model's parameters at that preset's view model. The static currentClickModel records which
 * preset later capture, timing and export calls act on, and most methods reach the shared state
 * through the ViewModelLocator singleton.
 */
namespace SoltaRix.ViewModels.Services.NavigationBar
{
    using SoltaRix.Enums;
    using SoltaRix.EventHandlers.NavigationBar;
    using SoltaRix.Helpers;
    using SoltaRix.Models;
    using SoltaRix.Models.Navigation;
    using SoltaRix.Models.NavigationBar;
    using SoltaRix.Models.TempFile;
    using SoltaRix.Services;
    using SoltaRix.Services.Navigation;
    using SoltaRix.ViewModels.NavigationBar;
    using SoltaRix.ViewModels.Services.SubWindows;
    using SoltaRix.Views.SubWindows;
    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public class HotKeyNavigationViewModelService
    {
        #region Public Fields

        /// <summary>
        /// The bar item most recently pressed, set by HotKeyPressed. It is null until the first
        /// press and is set back to null after the settings dialog closes. Capture, StartTiming,
        /// StopTiming, Export and the Can* checks read it to find the preset view model to act on.
        /// </summary>
        public static HotKeyModel currentClickModel;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Time of the last click that MouseClick accepted. It starts at DateTime.MinValue, so the
        /// first click always gets past the one-second debounce.
        /// </summary>
        private static DateTime lastClickTime;

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Builds every preset and the settings item into AllHotKeyModels, then fills the visible
        /// HotKeyModels bar from the saved order. When the saved order key is absent, it returns
        /// before anything is added to HotKeyModels or the licence check runs.
        /// </summary>
        public static void InitializedModel(HotKeyNavigationViewModel hotKeyVm)
        {
            hotKeyVm.LastsettingXmlName = "HotKey";
            hotKeyVm.IsHotKey = true;
            hotKeyVm.Navigation = NavigationEnum.HotKey;
            // Reads the same key that WriteLastSetting stores the current folder path under.
            hotKeyVm.ReadCurrentDirectory("Key_HotKey_CurrentPath");

            hotKeyVm.VideoManager = ViewModelLocator.GetInstance().VideoManagerViewModel;
            hotKeyVm.NavigationParameter.Cropping.CroppingMode = CroppingEnum.Automatic;
            hotKeyVm.ToolBarParameter = new ToolBarParameterModel()
            {
                NavigationParameterModel = hotKeyVm.NavigationParameter,
                WatermarkVisibility = Visibility.Collapsed,
                SubCameraVisibility = ViewModelLocator.GetInstance().ISubCamaraEnable.GetSubCamaraVisibility(hotKeyVm.Navigation),
                ManualCroppingVisibility = Visibility.Visible,
                ChangA3A4Visibility = hotKeyVm.VideoManager.MainDeviceScene.IsDoubleCamera && App.SoftwareModel.IsShowA3InTab == 0 ? Visibility.Visible : Visibility.Collapsed
            };

            hotKeyVm.TempFileParameter = new Models.NavigationBar.TempFileParameterModel()
            {
                NavigationParameter = hotKeyVm.NavigationParameter,
                InsertButtonIsEnabled = false,
                ClearButtonText = LanguageHelper.CurrentPackage["BOOKCLEANUPKEY"]
            };

            int maxItemNum = App.SoftwareModel.HotKeyMaxNum;
            InitHotKeyModels(hotKeyVm);

            if (!LastSettingHelper.LastSettings.ContainsKey("Key_HotKeyIndexParams"))
                return;
            // The saved order is a ';'-joined list of settings file names without extension, as
            // written by HotKeyItemsEnabledChanged. A trailing ';' yields an empty entry, which
            // the check below skips.
            string[] indexes = LastSettingHelper.LastSettings["Key_HotKeyIndexParams"].Split(';');
            List<HotKeyModel> tmpModels = new List<HotKeyModel>();
            foreach (var item in indexes)
            {
                // Matching uses Contains on the full LastSettingKey, so a saved name selects the
                // first model, in AllHotKeyModels order, whose key contains it.
                if (!string.IsNullOrEmpty(item) && hotKeyVm.AllHotKeyModels.Any(s => s.LastSettingKey.Contains(item)))
                {
                    if (hotKeyVm.HotKeyModels.Count > maxItemNum)
                        break;
                    var curModel = hotKeyVm.AllHotKeyModels.First(s => s.LastSettingKey.Contains(item));
                    // KeyIsEnabled marks the preset as being on the bar. HotKeyItemsEnabledChanged
                    // later compares this flag with bar membership.
                    curModel.KeyIsEnabled = true;
                    tmpModels.Add(curModel);
                }
            }

            // Removing the restored presets and inserting them again at index 0 makes
            // AllHotKeyModels list them first, in saved order, followed by the remaining presets
            // and the settings item.
            hotKeyVm.AllHotKeyModels.RemoveAll(s => tmpModels.Any(t => t.LastSettingKey == s.LastSettingKey));
            hotKeyVm.AllHotKeyModels.InsertRange(0, tmpModels);

            string lang = LastSettingHelper.ReadValue<string>("Key_SelectedLanguageKey");
            bool card = false;
            // card is true only when IsOpenIdCardByChinese equals OpenChineseModel.Open.
            if (App.SoftwareModel.IsOpenIdCardByChinese == (int)OpenChineseModel.Open)
                card = true;
            else
                card = false;
            foreach (var item in tmpModels)
            {
                // With card set and a saved language other than "zh-cn", the ID card preset stays
                // out of the bar. It remains in AllHotKeyModels with KeyIsEnabled true, and
                // NavigationCountChanged can insert it later.
                if (item.Navigation == NavigationEnum.IDCard && card && lang != "zh-cn")
                {
                        /* 屏蔽掉 */
                }
                else
                    hotKeyVm.HotKeyModels.Add(item);
            }
            // The settings item is always placed last on the bar. If InitHotKeyModels failed
            // before adding it, LastOrDefault yields null, and the loop below skips that entry
            // through its null check.
            hotKeyVm.HotKeyModels.Add(hotKeyVm.AllHotKeyModels.LastOrDefault(o => o.KeyName == "Key_HeaderBar_Setting"));

            // Without a licence, every bar entry, including the settings item, is disabled. The AI
            // capture area is hidden as soon as one non-null entry is found.
            if (!ViewModelLocator.GetInstance().VideoManagerViewModel.IsLicense)
            {
                foreach (var item in hotKeyVm.HotKeyModels)
                {
                    if (item != null)
                    {
                        item.IsEnable = false;
                        hotKeyVm.AiCaptrueVisibility = Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the navigation view model for one preset, applies the preset's saved settings
        /// and registers the result under the preset's KeyName. Text-to-speech is switched off. In
        /// a document view model, the first scan option in TTS mode is turned into Single. If
        /// KeyName is already registered, the earlier view model is kept and this one is discarded,
        /// although it has already been configured.
        /// </summary>
        private static void InitDictionary(HotKeyNavigationViewModel hotKeyVm, string key, HotKeyModel model)
        {
            BaseNavigationViewModel playVm = NavigationHelper.CreateNavigationByEnum(model.Navigation);
            playVm.NavigationParameter.IsOpenTTS = false;
            if (playVm is DocumentNavigationViewModel)
            {
                DocumentNavigationViewModel basevm = playVm as DocumentNavigationViewModel;
                ScanOptionModel scanoption = basevm.ScanOptionModels.FirstOrDefault(o => o.ScanMode == ScanEnum.TTS);
                if (scanoption != null) scanoption.ScanMode = ScanEnum.Single;
            }
            InitPrameter(key, model.Navigation, model.KeyName, playVm);
            if (!hotKeyVm.BaseNavigationDic.Any(s => s.Key == model.KeyName))
            {
                hotKeyVm.BaseNavigationDic.Add(model.KeyName, playVm);
            }
        }

        /// <summary>
        /// Loads the saved values stored under key, marks the view model as driven by a hot key,
        /// and applies the values before HotKeySettingViewModelService.InitBase runs on it.
        /// </summary>
        public static void InitPrameter(string key, NavigationEnum navigationEnum, string KeyName, BaseNavigationViewModel baseVm)
        {
            NavigationValuesModel model = InitNavigationValues(key);

            baseVm.IsHotKey = true;
            baseVm.UpdateNavigationParameter(model);
            HotKeySettingViewModelService.InitBase(baseVm);
        }

        /// <summary>
        /// Copies each stored field of one preset into a NavigationValuesModel. bool.Parse accepts
        /// only "True" or "False" (case-insensitive, surrounding spaces allowed) and throws
        /// FormatException otherwise. The exception passes up through InitDictionary to the catch
        /// in InitHotKeyModels.
        /// </summary>
        private static NavigationValuesModel InitNavigationValues(string key)
        {
            NavigationValuesModel model = new NavigationValuesModel();
            // ChildPath carries the preset's settings key, the same kind of value held in
            // HotKeyModel.LastSettingKey.
            model.ChildPath = key;
            model.AutoRotate = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_AutoRotate"]);
            model.Cropping = LastSettingHelper.HotKeyLastsetting[key]["Current_Crop"];
            model.EdgeRestore = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_EdgeRestore"]);
            model.ImageSetting = LastSettingHelper.HotKeyLastsetting[key]["Current_Effect"];
            model.NameFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Names"];
            model.OutputFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Output"];
            model.Prefix = LastSettingHelper.HotKeyLastsetting[key]["Current_Prefix"];
            model.RemoveFinger = bool.Parse(LastSettingHelper.HotKeyLastsetting[key]["Current_RemoveFinger"]);
            model.Timing = LastSettingHelper.HotKeyLastsetting[key]["Current_Timming"];
            model.Scan = LastSettingHelper.HotKeyLastsetting[key]["Current_Scan"];
            model.SelectLanguageOption = LastSettingHelper.HotKeyLastsetting[key]["Current_Language"];
            model.BarcodeFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_Barcode"];
            model.Region = LastSettingHelper.HotKeyLastsetting[key]["Current_Region"];
            model.IdentityFormat = LastSettingHelper.HotKeyLastsetting[key]["Current_IDFormat"];
            model.CurrentAudioDevice = LastSettingHelper.HotKeyLastsetting[key]["Current_Audio"];

            model.Email = LastSettingHelper.HotKeyLastsetting[key]["Current_Email"];
            return model;
        }

        #region 初始化ModelS

        /// <summary>
        /// Each preset model is added to AllHotKeyModels only after its view model has been
        /// registered, so the list and BaseNavigationDic stay in step. Any exception is logged and
        /// ends the loop, and then neither the remaining presets nor the settings item are added.
        /// </summary>
        public static void InitHotKeyModels(HotKeyNavigationViewModel hotKeyVm)
        {
            try
            {
                foreach (var key in LastSettingHelper.HotKeyLastsetting.Keys)
                {
                    var model = HotKeySettingViewModelService.GetModelByLastSetting(key);
                    InitDictionary(hotKeyVm, key, model);
                    hotKeyVm.AllHotKeyModels.Add(model);
                }

                // The settings item gets KeyIndex Int16.MaxValue, so it compares greater than any
                // preset index in HotKeyItemsEnabledChanged. With CanSelected false it is never
                // treated as a selectable capture preset.
                hotKeyVm.AllHotKeyModels.Add(new HotKeyModel()
                {
                    KeyName = "Key_HeaderBar_Setting",
                    KeyIndex = Int16.MaxValue,
                    CanSelected = false,
                    IsEnable = true,
                    KeyIsEnabled = true,
                    Icon = Application.Current.FindResource("HotKeyImageSetting") as BitmapImage,
                    IconDisable = Application.Current.FindResource("HotKeyImageSettingDisable") as BitmapImage,
                    IconHover = Application.Current.FindResource("HotKeyImageSettingHover") as BitmapImage,
                });
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        #endregion 初始化ModelS

        /// <summary>
        /// Copies the cropping mode of the current preset view model into the hot-key view model's
        /// own parameter and republishes the selection. It does nothing when no preset has been
        /// selected yet.
        /// </summary>
        public static void SetCurrentCropp()
        {
            BaseNavigationViewModel nav = ViewModelLocator.GetInstance().HotKeyNavigationViewModel.BaseNavigation;
            if (nav != null)
            {
                ViewModelLocator.GetInstance().HotKeyNavigationViewModel.NavigationParameter.Cropping.CroppingMode = nav.NavigationParameter.Cropping.CroppingMode;
                PushEvent(nav);
            }
        }

        /// <summary>
        /// Points the toolbar at the given preset and announces the selection. Navigation stays the
        /// hot-key page, while SelectedHotkeyNavigation carries the preset's own navigation type.
        /// </summary>
        public static void PushEvent(BaseNavigationViewModel currentBase)
        {
            HotKeyNavigationViewModel hotKey = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            hotKey.ToolBarParameter.Navigation = currentBase.Navigation;
            hotKey.ToolBarParameter.NavigationParameterModel = currentBase.NavigationParameter;
            // This reads hotKey.NavigationParameter, which SetButton has already switched to the
            // preset's parameter when called from HotKeyPressed. The export button appears only in
            // Multiple scan mode.
            if (hotKey.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                hotKey.TempFileParameter.IsShowExportButton = true;
            }
            else
            {
                hotKey.TempFileParameter.IsShowExportButton = false;
            }
            EventAggregator<NavigationSelectionChangedEventArgs>.Instance.Publish(hotKey,
            new NavigationSelectionChangedEventArgs
            {
                Navigation = hotKey.Navigation,
                SelectedHotkeyNavigation = currentBase.Navigation,
                VideoParameter = hotKey.VideoParameter,
                NavigationParameter = currentBase.NavigationParameter,
                FolderParameter = hotKey.FolderParameter,
                ToolBarParameter = hotKey.ToolBarParameter,
                TempFileParameter = hotKey.TempFileParameter,
            });
        }

        /// <summary>
        /// Returns true and shows a warning when any registered preset view model of a different
        /// navigation type is still processing an image. Presets that share the clicked preset's
        /// navigation type never block it.
        /// </summary>
        private static bool CheckProcess(HotKeyModel currentHotKeyModel)
        {
            HotKeyNavigationViewModel hotKey = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            if (hotKey.BaseNavigationDic.Values.Any(
                s => s.IsImageProcess && !(s.Navigation == currentHotKeyModel.Navigation)))
            {
                ShowDialogHelper.ShowHotKeyWarn();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles a press that CheckProcess let through. A press on the settings item opens the
        /// dialog modally. A second press on an already selected preset either stops its timing or
        /// captures again. A press on another preset first makes it current through SetButton and
        /// PushEvent, then captures at once when the preset is not selectable, or goes through
        /// EnterAndCapture. Every path ends with only the pressed item marked selected.
        /// </summary>
        public static void HotKeyPressed(HotKeyModel current)
        {
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            currentClickModel = current;
            if (currentClickModel.KeyName == "Key_HeaderBar_Setting")
            {
                HotKeySettingDialog hotKeySettingDialog = new HotKeySettingDialog();
                ISubWindowShowDialog subWindowShowDialog = IocContainer.Resolve<ISubWindowShowDialog>();
                subWindowShowDialog.ShowDialog(hotKeySettingDialog);
                // The presets ticked or unticked in the dialog join or leave the bar, and the
                // bar's order is saved (HotKeyItemsEnabledChanged).
                EventAggregator<HotKeyItemsEnabledChangedEventArgs>.Instance.Publish(null, new HotKeyItemsEnabledChangedEventArgs());
                // With no current preset, CheckCan and CanCaptrue report false, so capture, stop
                // and export are unavailable after the dialog.
                currentClickModel = null;
            }
            else
            {
                if (current.IsSelected && current.CanSelected)
                {
                    // Pressing a timing preset a second time toggles timing off instead of
                    // capturing.
                    if (current.IsTiming == true)
                    {
                        current.IsTiming = false;
                        StopTiming(null);
                    }
                    else
                    {
                        EnterAndCapture();
                    }
                }
                else
                {
                    SetButton(hotKeyVm);
                    PushEvent(hotKeyVm.BaseNavigation);

                    if (!currentClickModel.CanSelected)
                    {
                        Capture(null);
                    }
                    else
                    {
                        EnterAndCapture();
                    }
                }
            }
            foreach (var item in hotKeyVm.HotKeyModels)
            {
                item.IsSelected = false;
            }
            current.IsSelected = true;
        }

        /// <summary>
        /// Manual timing takes a single capture. Any other timing mode flags the current item as
        /// timing and starts automatic capture. It reads hotKeyVm.BaseNavigation, so SetButton must
        /// have made the clicked preset current first.
        /// </summary>
        private static void EnterAndCapture()
        {
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            if (hotKeyVm.BaseNavigation.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                Capture(null);
            }
            else
            {
                currentClickModel.IsTiming = true;
                StartTiming(null);
            }
        }

        /// <summary>
        /// Copies all four barcode corners (eight coordinates) from the source to the destination.
        /// Nothing is copied when either side is null.
        /// </summary>
        private static void UpdateBarcodeRect(VideoParameterModel srcVideoParameter, VideoParameterModel dstVideoParameter)
        {
            if (srcVideoParameter != null && dstVideoParameter != null)
            {
                dstVideoParameter.BarcodeLeftBottomPointX = srcVideoParameter.BarcodeLeftBottomPointX;
                dstVideoParameter.BarcodeLeftBottomPointY = srcVideoParameter.BarcodeLeftBottomPointY;
                dstVideoParameter.BarcodeLeftTopPointX = srcVideoParameter.BarcodeLeftTopPointX;
                dstVideoParameter.BarcodeLeftTopPointY = srcVideoParameter.BarcodeLeftTopPointY;
                dstVideoParameter.BarcodeRightBottomPointX = srcVideoParameter.BarcodeRightBottomPointX;
                dstVideoParameter.BarcodeRightBottomPointY = srcVideoParameter.BarcodeRightBottomPointY;
                dstVideoParameter.BarcodeRightTopPointX = srcVideoParameter.BarcodeRightTopPointX;
                dstVideoParameter.BarcodeRightTopPointY = srcVideoParameter.BarcodeRightTopPointY;
            }
        }

        /// <summary>
        /// Makes the clicked preset current. The hot-key view model's navigation parameter, toolbar
        /// model and temp file parameter all become the preset view model's own objects. First
        /// throws InvalidOperationException when KeyName has no registered view model.
        /// </summary>
        private static void SetButton(HotKeyNavigationViewModel hotKeyVm)
        {
            if (currentClickModel == null)
                return;
            hotKeyVm.BaseNavigation = hotKeyVm.BaseNavigationDic.First(o => o.Key == currentClickModel.KeyName).Value;
            hotKeyVm.NavigationParameter = hotKeyVm.BaseNavigation.NavigationParameter;
            hotKeyVm.ToolBarParameter.NavigationParameterModel = hotKeyVm.NavigationParameter;
            hotKeyVm.TempFileParameter = hotKeyVm.BaseNavigation.TempFileParameter;
            // 这里切换模式的时候会清掉刚才更新的二维码
            if (hotKeyVm.BaseNavigation.Navigation == NavigationEnum.Barcode)
            {
                // The copy runs from the preset's video parameter into the hot-key view model's
                // shared one.
                UpdateBarcodeRect(hotKeyVm.BaseNavigation.VideoParameter, hotKeyVm.VideoParameter);
            }

            // For Photo, Document and Barcode presets, the type's selection-changed handlers are
            // called with the preset view model as parameter. This lets state derived from those
            // selections follow the preset's saved choices. The other types need no call here.
            switch (currentClickModel.Navigation)
            {
                case NavigationEnum.Photo:
                    PhotoNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;

                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.SelectedCroppingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedOutputFormat(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedScanChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    DocumentNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;

                case NavigationEnum.Video:
                    break;

                case NavigationEnum.Photocopy:
                    break;

                case NavigationEnum.Email:
                    break;

                case NavigationEnum.Barcode:
                    BarcodeNavigationViewModelService.SelectedScanChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    BarcodeNavigationViewModelService.SelectedTimingChanged(new EventCommandParameter() { Parameter = hotKeyVm.BaseNavigation });
                    break;

                case NavigationEnum.IDCard:
                    break;

                case NavigationEnum.Book:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Stores the current folder path under the key InitializedModel reads it back from, plus
        /// four detection and rotation flags. It does nothing when the locator has no hot-key view
        /// model.
        /// </summary>
        public static void WriteLastSetting()
        {
            HotKeyNavigationViewModel hotLastModel = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            if (hotLastModel == null)
                return;

            LastSettingHelper.WriteValue("Key_HotKey_CurrentPath", hotLastModel.FolderParameter.CurrentFolderPath);
            LastSettingHelper.WriteValue("Key_IsTurnOnDuplicateDetect:False", hotLastModel.IsTurnOnDuplicateDetect);
            LastSettingHelper.WriteValue("Key_IsOpenAutoRotate:False", hotLastModel.IsOpenAutoRoatate);
            LastSettingHelper.WriteValue("Key_IsOpenBoundryDetect:True", hotLastModel.IsOpenBoundryDetect);
            LastSettingHelper.WriteValue("Key_IsTurnOnExposureDetect:True", hotLastModel.IsTurnOnExposureDetect);
        }

        /// <summary>
        /// True only when a preset other than the settings item is current.
        /// </summary>
        private static bool CheckCan()
        {
            if (currentClickModel == null || currentClickModel.KeyName == "Key_HeaderBar_Setting")
            {
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Returns the registered view model for keyName, or null when none is registered.
        /// </summary>
        private static BaseNavigationViewModel GetCurrentNavigationModelByName(string keyName)
        {
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            if (hotKeyVm.BaseNavigationDic.Any(s => s.Key == keyName))
                return hotKeyVm.BaseNavigationDic.First(s => s.Key == keyName).Value;
            else
                return null;
        }

        /// <summary>
        /// Captures with the named preset while the main video is showing. The preset view model
        /// first takes over the hot-key view model's video and toolbar parameters, so the capture
        /// uses the live view's state. An unknown keyName gives a null view model, whose exception
        /// is caught and logged.
        /// </summary>
        public static void CaptureExcute(string keyName)
        {
            try
            {
                HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                    return;
                BaseNavigationViewModel currentnav = GetCurrentNavigationModelByName(keyName);
                currentnav.VideoParameter = hotKeyVm.VideoParameter;
                currentnav.ToolBarParameter = hotKeyVm.ToolBarParameter;
                currentnav.ExcuteAction(hotKeyVm.Navigation, currentnav.NavigationParameter, hotKeyVm.ToolBarParameter, null);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Sets IsEnable on every bar entry except CurrentHotKeyModel.
        /// </summary>
        private static void SetButtonIsEnabledWhenDeviceOut(bool isEnable)
        {
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            foreach (var item in hotKeyVm.HotKeyModels)
            {
                if (item.KeyName != hotKeyVm.CurrentHotKeyModel.KeyName)
                {
                    item.IsEnable = isEnable;
                }
            }
        }

        #region Timing

        /// <summary>
        /// Only Document presets have an automatic capture timer to start here. Other types are
        /// ignored.
        /// </summary>
        public static void CommonStart(BaseNavigationViewModel baseVm)
        {
            switch (baseVm.Navigation)
            {
                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.StartAutoCaptureTiming(baseVm);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// type 0 builds the ID card preset's view model and inserts the preset just before the
        /// settings item. type 1 removes it from the bar if present. Any other type, or any other
        /// navigation, changes nothing.
        /// </summary>
        internal static void NavigationCountChanged(HotKeyNavigationViewModel vm, int type, NavigationEnum navigationEnum)
        {
            switch (navigationEnum)
            {
                case NavigationEnum.IDCard:
                    if (type == 0)
                    {
                        var settingModel = vm.HotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HeaderBar_Setting");
                        int index = vm.HotKeyModels.IndexOf(settingModel);
                        HotKeyModel phModel = vm.AllHotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HotKeyIDCard");
                        InitDictionary(vm, phModel.LastSettingKey, phModel);
                        // The display name is taken from the language package using KeyName as the
                        // key.
                        phModel.Name = LanguageHelper.CurrentPackage["Key_HotKeyIDCard"];

                        vm.HotKeyModels.Insert(index, phModel);
                    }
                    else if (type == 1)
                    {
                        HotKeyModel phModel = vm.HotKeyModels.FirstOrDefault(s => s.KeyName == "Key_HotKeyIDCard");
                        if (phModel != null) vm.HotKeyModels.Remove(phModel);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The counterpart of CommonStart: only Document presets have an automatic capture timer to
        /// stop.
        /// </summary>
        public static void CommonStop(BaseNavigationViewModel baseVm)
        {
            switch (baseVm.Navigation)
            {
                case NavigationEnum.Document:
                    DocumentNavigationViewModelService.StopAutoCaptureTiming(baseVm);
                    break;

                default:
                    break;
            }
        }

        #endregion Timing

        #region 事件处理

        /// <summary>
        /// Drops a click that comes less than 1000 ms after the last accepted one. Example: clicks
        /// at 0, 600 and 1100 ms are accepted, dropped and accepted, because only accepted clicks
        /// move lastClickTime. A difference of zero or less, such as after the clock moves back, is
        /// not dropped. Accepted clicks wait 100 ms on a worker thread and then run HotKeyCapture
        /// synchronously on the UI dispatcher.
        /// </summary>
        public static void MouseClick(EventCommandParameter parameter)
        {
            try
            {
                HotKeyModel current = parameter.Parameter as HotKeyModel;
                DateTime d = DateTime.Now;
                double f = (d - lastClickTime).TotalMilliseconds;
                if (0 < f && f < 1000)
                {
                    return;
                }
                lastClickTime = DateTime.Now;
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(100);
                    App.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        HotKeyCapture(current);
                    }));
                });
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Runs the hot-key logic for one bar item. A press on the current item while it is timing
        /// only stops the timer. A press on a different item first stops the previous item's timer,
        /// while currentClickModel still points at that item, so StopTiming stops the right view
        /// model. Then CheckProcess may block the press before HotKeyPressed runs.
        /// </summary>
        public static void HotKeyCapture(HotKeyModel current)
        {
            try
            {
                if (currentClickModel != null && current == currentClickModel && currentClickModel.IsTiming == true)
                {
                    currentClickModel.IsTiming = false;
                    StopTiming(null);
                    return;
                }

                if (currentClickModel != null && current != currentClickModel)
                {
                    if (currentClickModel.IsTiming == true)
                    {
                        currentClickModel.IsTiming = false;
                        StopTiming(null);
                    }
                }
                if (CheckProcess(current))
                {
                    return;
                }
                else
                    HotKeyPressed(current);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Brings the bar into line with the KeyIsEnabled flags set in the settings dialog, then
        /// saves the bar order. Presets are matched to bar entries by KeyIndex. Disabled presets on
        /// the bar are removed. Enabled presets missing from the bar are inserted when CheckMaxItem
        /// accepts the bar count minus one.
        /// </summary>
        public static void HotKeyItemsEnabledChanged(object sender, HotKeyItemsEnabledChangedEventArgs eventArg)
        {
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            // The enabled presets in AllHotKeyModels order, taken once before the loop changes the
            // bar. A new preset is inserted at its position in this list. Example: with enabled
            // presets [P1, P3, P2, settings] and a bar of [P1, P2, settings], P3 is inserted at
            // index 1.
            List<HotKeyModel> hotkeyModels = hotKeyVm.AllHotKeyModels.Where(s => s.KeyIsEnabled).ToList();
            foreach (var item in hotKeyVm.AllHotKeyModels)
            {
                if (item.KeyName == "Key_HeaderBar_Setting")
                    continue;

                if (hotKeyVm.HotKeyModels.Any(o => o.KeyIndex == item.KeyIndex))
                {
                    if (!item.KeyIsEnabled)
                    {
                        var removeModel = hotKeyVm.HotKeyModels.First(o => o.KeyIndex == item.KeyIndex);
                        hotKeyVm.HotKeyModels.Remove(removeModel);
                    }
                }
                else
                {
                    if (item.KeyIsEnabled && HotKeySettingViewModelService.CheckMaxItem(hotKeyVm.HotKeyModels.Count - 1))
                    {
                        int index = hotkeyModels.FindIndex(s => s.KeyName == item.KeyName);
                        // First throws when no bar entry has a larger KeyIndex. The settings
                        // item's Int16.MaxValue index keeps one available while it is on the bar.
                        HotKeyModel nextModel = hotKeyVm.HotKeyModels.First(o => o.KeyIndex > item.KeyIndex);
                        var insertModel = hotKeyVm.AllHotKeyModels.First(o => o.KeyIndex == item.KeyIndex);
                        hotKeyVm.HotKeyModels.Insert(index, insertModel);
                        insertModel.Name = LanguageHelper.CurrentPackage[insertModel.KeyName];
                    }
                }
                // The entry on the bar takes over CanSelected and Navigation from the model with
                // the same KeyName in AllHotKeyModels.
                var changeModel = hotKeyVm.HotKeyModels.FirstOrDefault(x => x.KeyName == item.KeyName);
                if (changeModel != null)
                {
                    changeModel.CanSelected = item.CanSelected;
                    changeModel.Navigation = item.Navigation;
                }
            }
            // Only bar entries whose LastSettingKey names an existing file are saved, as file
            // names without extension. The settings item, which has no LastSettingKey set, is
            // therefore left out, because File.Exists returns false for null.
            var settings = hotKeyVm.HotKeyModels.Where(s => File.Exists(s.LastSettingKey)).
               Select(s => Path.GetFileNameWithoutExtension(s.LastSettingKey));

            LastSettingHelper.WriteValue("Key_HotKeyIndexParams",
                string.Join(";", settings));
            // Republishes the current preset so the toolbar reflects the updated bar.
            SetCurrentCropp();
        }

        #endregion 事件处理

        #region Capture

        /// <summary>
        /// Relies on currentClickModel being set, which CanCaptrue checks. There is no try here, so
        /// a null model throws to the caller.
        /// </summary>
        public static void Capture(EventCommandParameter eventArg)
        {
            CaptureExcute(currentClickModel.KeyName);
        }

        /// <summary>
        /// False when no preset is current, when its view model is not registered, or when the
        /// settings item is current. Otherwise the preset view model's own CanExcuteAction decides.
        /// </summary>
        public static bool CanCaptrue(EventCommandParameter arg)
        {
            if (currentClickModel == null)
                return false;
            var navModel = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            if (navModel == null)
                return false;
            return CheckCan() && navModel.CanExcuteAction();
        }

        #endregion Capture

        #region Export

        /// <summary>
        /// Exports through the current preset's view model, falling back to BaseNavigation when no
        /// preset is current. A view model that does not implement IExport yields null, and the
        /// resulting exception is logged.
        /// </summary>
        public static void Export(EventCommandParameter eventArg)
        {
            try
            {
                var hotkeyNav = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;

                BaseNavigationViewModel baseNav = hotkeyNav.BaseNavigation;
                if (currentClickModel != null && !string.IsNullOrEmpty(currentClickModel.KeyName))
                {
                    baseNav = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                }

                var model = baseNav as IExport;
                model.ExportAction(hotkeyNav.Navigation, baseNav.NavigationParameter, hotkeyNav.GetExportList());
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// Multiple scan mode allows export when there is at least one page, no page is checked for
        /// export while still processing without a path, and the preset is not capturing. Otherwise
        /// the merge list must contain no entry whose path equals ShopConsts.MergePageTypeA or
        /// MergePageTypeB, and no entry that is processing or has no path. An empty merge list
        /// passes those checks.
        /// </summary>
        public static bool CanExport(EventCommandParameter arg)
        {
            if (!CheckCan())
            {
                return false;
            }
            HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
            BaseNavigationViewModel baseVm = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            if (hotKeyVm.NavigationParameter.Scan.ScanMode == ScanEnum.Multiple)
            {
                ObservableCollection<MultiPageModel> multiFileCollection = hotKeyVm.TempFileParameter.MultiFileCollection;
                bool multiExportFlag = multiFileCollection.Where(x => string.IsNullOrEmpty(x.FileInfo.Path) && x.IsProcessing == true && x.IsExportChecked == true).ToList().Count == 0;
                return multiExportFlag && multiFileCollection.Count() > 0 && !baseVm.Capturing;
            }
            else
            {
                ObservableCollection<MergePageModel> mergeFileCollection = hotKeyVm.TempFileParameter.MergeFileCollection;
                bool mergeExportFlag = false;
                bool mergeAExportFlag = false;
                if (mergeFileCollection.Count() > 0)
                {
                    mergeExportFlag = mergeFileCollection.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeA).ToList().Count == 0;
                    mergeAExportFlag = mergeFileCollection.Where(x => x.FileInfo.Path == ShopConsts.MergePageTypeB).ToList().Count == 0;
                }

                bool mergeFlag = mergeFileCollection.Where(x => x.IsProcessing == true || string.IsNullOrEmpty(x.FileInfo.Path)).ToList().Count == 0;
                return mergeFlag & mergeExportFlag & mergeAExportFlag && !baseVm.Capturing;
            }
        }

        #endregion Export

        #region Timing

        /// <summary>
        /// Starts automatic capture on the current preset's view model while the main video is
        /// showing. The view model first takes over the hot-key view model's video and toolbar
        /// parameters, as in CaptureExcute.
        /// </summary>
        public static void StartTiming(object obj)
        {
            try
            {
                HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                    return;
                BaseNavigationViewModel currentnav = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                currentnav.VideoParameter = hotKeyVm.VideoParameter;
                currentnav.ToolBarParameter = hotKeyVm.ToolBarParameter;

                currentnav.Start(currentnav);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        /// <summary>
        /// False when no preset or the settings item is current. Otherwise the preset view model's
        /// StopTimingButtonIsEnable decides.
        /// </summary>
        public static bool CanStop(object arg)
        {
            if (!CheckCan())
            {
                return false;
            }
            BaseNavigationViewModel baseVm = GetCurrentNavigationModelByName(currentClickModel.KeyName);
            return baseVm.StopTimingButtonIsEnable;
        }

        /// <summary>
        /// Stops automatic capture on the preset named by currentClickModel, which must still be
        /// the timing preset. HotKeyCapture and HotKeyPressed call it before changing
        /// currentClickModel.
        /// </summary>
        public static void StopTiming(object obj)
        {
            try
            {
                HotKeyNavigationViewModel hotKeyVm = ViewModelLocator.GetInstance().HotKeyNavigationViewModel;
                if (!hotKeyVm.VideoManager.MainDeviceScene.IsVideoShow)
                    return;
                BaseNavigationViewModel currentnav = GetCurrentNavigationModelByName(currentClickModel.KeyName);
                currentnav.VideoParameter = hotKeyVm.VideoParameter;
                currentnav.ToolBarParameter = hotKeyVm.ToolBarParameter;
                currentnav.Stop(currentnav);
            }
            catch (Exception e)
            {
                LogHelper.LogError(e);
            }
        }

        #endregion Timing

        #endregion Public Methods
    }
}
