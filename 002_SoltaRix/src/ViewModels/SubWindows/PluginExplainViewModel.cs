/*
 * Two view models back small settings windows. SmallVideoSetViewModel lets the user pick the sub
 * camera device and its resolution, and choose whether its picture is merged into the main image
 * and at which of eight edge positions. It reads and drives the SubDevice held by the shared
 * VideoManagerViewModel. It stores the merge flag and position through LastSettingHelper under the
 * same keys it reads at startup. The eight IsXxxChecked flags show the position to the UI, and
 * LocationSet, NoMontage and the merge command set them together so that at most one is true.
 * TranslatorAnimatedViewModel backs a draggable tutorial tip window that saves, on close, whether
 * the tutorial should show again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanleVel.MVVM.Framework;
using System.Windows.Input;
using SoltaRix.Views.SubWindows;
using SoltaRix.Views.SubWindows.CustomMessage;
using SoltaRix.ViewModels.SubWindows.CustomMessage;
using System.Windows;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Models.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Services;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Net.NetworkInformation;
namespace SoltaRix.ViewModels.SubWindows
{
    /// <summary>
    /// The device and resolution lists and their selections are copied from the shared sub device
    /// when the window loads, and later selection events push changes back to it. The window
    /// commands (loaded, close, cancel, confirm) expect the window in
    /// EventCommandParameter.Parameter, while the position command expects the clicked CheckBox.
    /// </summary>
    public class SmallVideoSetViewModel : BaseViewModel
    {
        #region Command

        public ICommand DeviceSelectionChanged { get; set; }

        public ICommand ResolutionSelected { get; set; }

        public ICommand ConfirmCommand { get; set; }

        public ICommand NoMontageCommand { get; set; }

        public ICommand MontageCommand { get; set; }

        public ICommand SubVideoLocaltionSetCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }

        public ICommand WinLoadedCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        #endregion
        #region 主题设置
        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; RaisePropertyChanged("CancelText"); }
        }
        private string confirmText;
        public string ConfirmText
        {
            get { return confirmText; }
            set { confirmText = value; RaisePropertyChanged("ConfirmText"); }
        }
        private string mainImageText;
        public string MainImageText
        {
            get { return mainImageText; }
            set { mainImageText = value; RaisePropertyChanged("MainImageText"); }
        }

        private string isNoMontageText;
        public string IsNoMontageText
        {
            get { return isNoMontageText; }
            set { isNoMontageText = value; RaisePropertyChanged("IsNoMontageText"); }
        }

        private string isMontageText;
        public string IsMontageText
        {
            get { return isMontageText; }
            set { isMontageText = value; RaisePropertyChanged("IsMontageText"); }
        }
        private string resolutionText;
        public string ResolutionText
        {
            get { return resolutionText; }
            set { resolutionText = value; RaisePropertyChanged("ResolutionText"); }
        }
        private string subVideoText;
        public string SubVideoText
        {
            get { return subVideoText; }
            set { subVideoText = value; RaisePropertyChanged("SubVideoText"); }
        }
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged("Title"); }
        }
        #endregion
        #region 字段
        private int resolutionIndex = 0;
        public int ResolutionIndex
        {
            get { return resolutionIndex; }
            set { resolutionIndex = value; RaisePropertyChanged("ResolutionIndex"); }
        }
        private int deviceIndex = 0;
        public int DeviceIndex
        {
            get { return deviceIndex; }
            set { deviceIndex = value; RaisePropertyChanged("DeviceIndex"); }
        }

        /// <summary>
        /// The eight flags map to positions as in LocationSet: One TopLeft, Two TopRight, Three
        /// RightTop, Four RightBottom, Five BottomRight, Six BottomLeft, Seven LeftBottom, Eight
        /// LeftTop.
        /// </summary>
        private bool isEightChecked;

        public bool IsEightChecked
        {
            get { return isEightChecked; }
            set { isEightChecked = value; RaisePropertyChanged("IsEightChecked"); }
        }
        private bool isSevenChecked;

        public bool IsSevenChecked
        {
            get { return isSevenChecked; }
            set { isSevenChecked = value; RaisePropertyChanged("IsSevenChecked"); }
        }
        private bool isSixChecked;

        public bool IsSixChecked
        {
            get { return isSixChecked; }
            set { isSixChecked = value; RaisePropertyChanged("IsSixChecked"); }
        }
        private bool isFiveChecked;

        public bool IsFiveChecked
        {
            get { return isFiveChecked; }
            set { isFiveChecked = value; RaisePropertyChanged("IsFiveChecked"); }
        }
        private bool isFourChecked;

        public bool IsFourChecked
        {
            get { return isFourChecked; }
            set { isFourChecked = value; RaisePropertyChanged("IsFourChecked"); }
        }
        private bool isThreeChecked;

        public bool IsThreeChecked
        {
            get { return isThreeChecked; }
            set { isThreeChecked = value; RaisePropertyChanged("IsThreeChecked"); }
        }
        private bool isTwoChecked;

        public bool IsTwoChecked
        {
            get { return isTwoChecked; }
            set { isTwoChecked = value; RaisePropertyChanged("IsTwoChecked"); }
        }
        private bool isOneChecked;

        public bool IsOneChecked
        {
            get { return isOneChecked; }
            set { isOneChecked = value; RaisePropertyChanged("IsOneChecked"); }
        }
        /// <summary>
        /// Holds None until InitializedAttribute reads the saved value; None stands for no merge
        /// position.
        /// </summary>
        private SoltaRix.Enums.SubWindows.SubCameraEnum subCameraLocationEnum = SoltaRix.Enums.SubWindows.SubCameraEnum.None;
        /// <summary>
        /// 小窗口位置
        /// </summary>
        public SoltaRix.Enums.SubWindows.SubCameraEnum SubCameraLocationEnum
        {
            get { return subCameraLocationEnum; }
            // The setter raises no change notification, so the UI follows the position only
            // through the IsXxxChecked flags, which are updated next to every change of this
            // value.
            set { subCameraLocationEnum = value; }
        }

        private bool isMontage;

        /// <summary>
        /// 按钮合成框是否选中
        /// </summary>
        public bool IsMontage
        {
            get { return isMontage; }
            set { isMontage = value; RaisePropertyChanged("IsMontage"); }
        }

        /// <summary>
        /// DeviceSelectionChange compares this binding target with the sub device's current device
        /// to decide whether a switch is needed.
        /// </summary>
        private DeviceModel curModel;

        /// <summary>
        ///  选中的小窗口设备
        /// </summary>
        public DeviceModel CurModel
        {
            get { return curModel; }
            set { curModel = value; RaisePropertyChanged("CurModel"); }
        }
        private ObservableCollection<DeviceModel> smallVideoModels;

        public ObservableCollection<DeviceModel> SmallVideoModels
        {
            get { return smallVideoModels; }
            set { smallVideoModels = value; RaisePropertyChanged("SmallVideoModels"); }
        }
        private ResolutionModel curResolution;

        /// <summary>
        /// 选中的分辨率
        /// </summary>
        public ResolutionModel CurResolution
        {
            get { return curResolution; }
            set { curResolution = value; RaisePropertyChanged("CurResolution"); }
        }
        private ObservableCollection<ResolutionModel> resolutions;

        public ObservableCollection<ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set { resolutions = value; RaisePropertyChanged("Resolutions"); }
        }
        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Writes the backing fields directly, so no change notification is raised here and the
            // check flags are not yet set; Loaded calls LocationSet later to show the restored
            // position. These are the same two keys that WriteLastsetting stores.
            isMontage = LastSettingHelper.ReadValue<bool>("Key_Setting_IsMerge");
            subCameraLocationEnum = LastSettingHelper.ReadValue<SoltaRix.Enums.SubWindows.SubCameraEnum>("Key_Setting_MergePos");
        }
        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            CancelCommand = new DelegateCommand<EventCommandParameter>(Cancel);
            // Closing the window by its own close button runs the same Cancel handler as the
            // cancel button.
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(Cancel);
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);
            SubVideoLocaltionSetCommand = new DelegateCommand<object>(SubVideoLocaltionSet);
            // Choosing merge keeps any stored position and its flags as they are; only when no
            // position is set yet (None) does it default to RightTop, which checks flag Three.
            MontageCommand = new DelegateCommand<EventCommandParameter>((o) =>
            {
                IsMontage = true;
                if(SubCameraLocationEnum == SoltaRix.Enums.SubWindows.SubCameraEnum.None )
                {
                    SubCameraLocationEnum =SoltaRix.Enums.SubWindows.SubCameraEnum.RightTop;
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = true;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                }

                
            });
            NoMontageCommand = new DelegateCommand<EventCommandParameter>(NoMontage);
            ConfirmCommand = new DelegateCommand<EventCommandParameter>(Confrim);
            DeviceSelectionChanged = new DelegateCommand<EventCommandParameter>(DeviceSelectionChange);
            ResolutionSelected = new DelegateCommand<EventCommandParameter>(ResolutionSelectedChanged);
        }

        /// <summary>
        /// Turning merge off resets the position to None and clears all eight flags, so a later
        /// merge choice starts again from the RightTop default.
        /// </summary>
        private void NoMontage(EventCommandParameter obj)
        {
            IsMontage = false;
            SubCameraLocationEnum = SoltaRix.Enums.SubWindows.SubCameraEnum.None;
            IsOneChecked = false;
            IsTwoChecked = false;
            IsThreeChecked = false;
            IsFourChecked = false;
            IsFiveChecked = false;
            IsSixChecked = false;
            IsSevenChecked = false;
            IsEightChecked = false;
        }

        /// <summary>
        /// 注册语言改变事件
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each key is read with the dictionary indexer, so a language package missing any of
            // them throws KeyNotFoundException.
            Dictionary<string, string> package = LanguageHelper.CurrentModel.Package;
            ConfirmText = package["Key_Common_Confirm"];
            CancelText = package["Key_Common_Cancel"];
            MainImageText = package["Key_SubVideoSet_MainImage"];
            IsNoMontageText = package["Key_SubVideoSet_IsNoMontageText"];
            IsMontageText = package["Key_SubVideoSet_IsMontageText"];
            ResolutionText = package["Key_SubVideoSet_ResolutionText"];
            SubVideoText = package["Key_SubVideoSet_SubVideoText"];
            Title = package["Key_SubVideoSet_Title"];
        }

        private void SubVideoLocaltionSet(object obj)
        {
            // Any parameter that is not a CheckBox is ignored. The CheckBox Tag must hold a boxed
            // SubCameraEnum value, or the unboxing cast throws.
            CheckBox checkBox = obj as CheckBox;
            if (checkBox != null)
            {
                SubCameraLocationEnum = (SoltaRix.Enums.SubWindows.SubCameraEnum)checkBox.Tag;
                // The position changes first, and the flags are then brought into line with it.
                LocationSet();
            }
        }

        /// <summary>
        /// Sets exactly one flag true for the current position and the rest false; for example
        /// BottomRight checks Five only. None, or any value not listed, falls to default and leaves
        /// the flags as they are.
        /// </summary>
        private void LocationSet()
        {
            switch (SubCameraLocationEnum)
            {
                case SoltaRix.Enums.SubWindows.SubCameraEnum.TopLeft:
                    IsOneChecked = true;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.TopRight:
                    IsOneChecked = false;
                    IsTwoChecked = true;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.RightTop:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = true;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.RightBottom:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = true;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.BottomRight:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = true;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.BottomLeft:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = true;
                    IsSevenChecked = false;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.LeftBottom:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = true;
                    IsEightChecked = false;
                    break;

                case SoltaRix.Enums.SubWindows.SubCameraEnum.LeftTop:
                    IsOneChecked = false;
                    IsTwoChecked = false;
                    IsThreeChecked = false;
                    IsFourChecked = false;
                    IsFiveChecked = false;
                    IsSixChecked = false;
                    IsSevenChecked = false;
                    IsEightChecked = true;
                    break;

                default:
                    break;
            }
        }

        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            // The parameter must be the Window being dragged.
            Window win = parameter.Parameter as Window;
            win.DragMove();
        }
        /// <summary>
        /// 加载完成
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // IsParentLoaded is a one-shot skip set from outside: when it is true, this call only
            // clears it and loads nothing, and the next Loaded call does the full load.
            if (IsParentLoaded)
            {
                IsParentLoaded = false;
                return;
            }
            // The as cast gives null when the parameter is not a SmallVideoSetWin; the lists still
            // load, and only the merge buttons and position flags are skipped.
            SmallVideoSetWin window = parameter.Parameter as SmallVideoSetWin;

            // The lists and their selections are the sub camera's; no switch while they load.
            SubDevice subDevice = ViewModelLocator.GetInstance().VideoManagerViewModel.SubDevice;
            isLoading = true;
            // These assign the sub device's own collection objects, so this window's lists are
            // those same instances.
            SmallVideoModels = subDevice.DeviceCollection;
            CurModel = subDevice.CurrentDevice;
            Resolutions = subDevice.ResolutionCollection;
            CurResolution = subDevice.CurrentResolution;
            isLoading = false;
            if (window != null)
            {
                // The two merge buttons are set in code from the saved flag. The position flags
                // are restored through LocationSet only when merging, because with merge off they
                // should stay cleared.
                window.MontageBtn.IsChecked = IsMontage;
                window.NoMontageBtn.IsChecked = !IsMontage;
                if (IsMontage)
                    LocationSet();
            }
        }
        /// <summary>
        /// Name of the last device this window switched to successfully, used to roll CurModel back
        /// after a failed switch; while it is null or empty no rollback happens.
        /// </summary>
        private string TmpDevieName { get; set; }
        /// <summary>
        /// True only while Loaded fills the lists and selections, so that selection events raised
        /// by those assignments do not start a device switch.
        /// </summary>
        private bool isLoading = false;
        private void DeviceSelectionChange(EventCommandParameter parameter)
        {
            VideoManagerViewModel mainVM = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // A switch is tried only when the selection differs from the device in use, no load is
            // running, and the sub device already has a current device; with no current device, a
            // selection change only updates CurModel.
            if (mainVM.SubDevice.CurrentDevice != CurModel && !isLoading && mainVM.SubDevice.CurrentDevice != null)
            {
                // If the switch fails, a modal warning dialog is shown, and after it closes
                // CurModel returns to the device named TmpDevieName. FirstOrDefault gives null if
                // no device in the collection has that name.
                if (!mainVM.SubDevice.SwitchSubCamera(CurModel))
                {
                    SubDeviceWaringViewModel vm = new SubDeviceWaringViewModel();
                    WarningDialog dialog = new WarningDialog();
                    dialog.DataContext = vm;
                    dialog.ShowDialog();
                    if (!string.IsNullOrEmpty(TmpDevieName))
                        CurModel = mainVM.SubDevice.DeviceCollection.FirstOrDefault(o => o.DeviceName == TmpDevieName);
                    return;
                }
                // After a successful switch the resolution list is reloaded from the sub device,
                // and its current resolution is picked only when the list is non-empty, so an
                // empty list leaves CurResolution unchanged.
                TmpDevieName = CurModel.DeviceName;
                Resolutions = mainVM.SubDevice.ResolutionCollection;
                if (Resolutions != null && Resolutions.Count > 0)
                {
                    CurResolution = mainVM.SubDevice.CurrentResolution;
                }
              
            }
        }


        private void ResolutionSelectedChanged(EventCommandParameter parameter)
        {
            VideoManagerViewModel mainVM = ViewModelLocator.GetInstance().VideoManagerViewModel;
            // The bound selection goes straight to the sub device, with no check for null or for
            // an unchanged value.
            mainVM.SubDevice.CurrentResolution = CurResolution;
        }
        /// <summary>
        /// Set by other code when the sub camera was opened for this window. Cancel and Confrim
        /// close the camera and clear the flag first, so a repeated call does not close it again.
        /// </summary>
        public bool isHasOpenSubCamera = false;
        public bool IsParentLoaded = false;
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="parameter"></param>
        private void Cancel(EventCommandParameter parameter)
        {
            // Any exception in this block, including the one raised when the parameter is not a
            // Window, is caught and discarded, so the command returns without a message and the
            // window can stay open.
            try
            {
                VideoManagerViewModel mainVM = ViewModelLocator.GetInstance().VideoManagerViewModel;
                BaseNavigationViewModel naviVM = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;
                if (isHasOpenSubCamera)
                {
                    isHasOpenSubCamera = false;
                    mainVM.SubDevice.CloseSubCamera(true);
                }
                Window win = parameter.Parameter as Window;
                win.Close();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="parameter"></param>
        private void Confrim(EventCommandParameter parameter)
        {
            // Runs the same steps as Cancel. The merge settings are not written here; only
            // WriteLastsetting stores them.
            try
            {
                VideoManagerViewModel mainVM = ViewModelLocator.GetInstance().VideoManagerViewModel;
                BaseNavigationViewModel naviVM = ViewModelLocator.GetInstance().CommonMainViewModel.MainViewModel.SelectedNavigation;

                if (isHasOpenSubCamera)
                {
                    isHasOpenSubCamera = false;
                    mainVM.SubDevice.CloseSubCamera(true);
                }

                Window win = parameter.Parameter as Window;
                win.Close();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 写数据到最后一次设置中
        /// </summary>
        public void WriteLastsetting()
        {
            // Stores the backing field isMontage and the current position; InitializedAttribute
            // reads both back under the same keys the next time.
            LastSettingHelper.WriteValue("Key_Setting_IsMerge", isMontage);
            LastSettingHelper.WriteValue("Key_Setting_MergePos", SubCameraLocationEnum);
        }

    }
    /// <summary>
    /// 翻译动画tip
    /// </summary>
    public class TranslatorAnimatedViewModel : BaseViewModel
    {
        public TranslatorAnimatedViewModel()
        {
        }


        #region 命令
        public ICommand WinLoadedCommand { get; set; }

        public ICommand WinCloseCommand { get; set; }

        public ICommand MouseLeftButtonDownCommand { get; set; }

        #endregion

        #region 语言包

        private string playVideoText;

        public string PlayVideoText
        {
            get { return playVideoText; }
            set { playVideoText = value; RaisePropertyChanged("PlayVideoText"); }
        }

        /// <summary>
        /// Starts true. WriteLastSetting stores true as "0" and false as "1" under
        /// Key_IsShowTranslatorTutorial.
        /// </summary>
        private bool notAutoOpenVideoIsEnabled = true;

        public bool NotAutoOpenVideoIsEnabled
        {
            get { return notAutoOpenVideoIsEnabled; }
            // Returns early when the value is unchanged, so no change notification is raised for
            // equal values.
            set { if (notAutoOpenVideoIsEnabled == value) return; notAutoOpenVideoIsEnabled = value; RaisePropertyChanged("NotAutoOpenVideoIsEnabled"); }
        }
        private string notAutoOpenVideo;

        public string NotAutoOpenVideo
        {
            get { return notAutoOpenVideo; }
            set { if (notAutoOpenVideo == value) return; notAutoOpenVideo = value; RaisePropertyChanged("NotAutoOpenVideo"); }
        }

        #endregion

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitializedAttribute()
        {
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // The close command runs WinClosing, which saves the tutorial choice before it closes
            // the window.
            WinCloseCommand = new DelegateCommand<EventCommandParameter>(WinClosing);
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
        }

        /// <summary>
        /// 注册语言改变事件
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            Dictionary<string, string> package = LanguageHelper.CurrentPackage;
            // The play-video text is optional and keeps its old value if the key is absent, while
            // Key_Book_VideoTeach is read unchecked and throws KeyNotFoundException if missing.
            if (package.ContainsKey("PLAYVIDEOTEXTKEY"))
                PlayVideoText = package["PLAYVIDEOTEXTKEY"];
            NotAutoOpenVideo = package["Key_Book_VideoTeach"];
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        /// <param name="parameter"></param>
        public void WinClosing(EventCommandParameter parameter)
        {
            Window win = parameter.Parameter as Window;
            // Only an active window is handled; a non-Window parameter or an inactive window
            // returns without saving or closing.
            if (win == null) return;
            if (!win.IsActive) return;
            // The setting comes from the window's DataContext, which need not be this instance. If
            // the DataContext is not this type, nothing is saved but the window still closes.
            TranslatorAnimatedViewModel vm = win.DataContext as TranslatorAnimatedViewModel;
            if (vm != null)
            {
                WriteLastSetting(vm.NotAutoOpenVideoIsEnabled);
            }
            win.Close();
        }

        /// <summary>
        /// 将设置写到settingHelper中
        /// </summary>
        public void WriteLastSetting(bool NotAutoOpenVideoIsEnabled)
        {
            // The choice is stored as the string "0" or "1", not as a bool.
            if (NotAutoOpenVideoIsEnabled)
                LastSettingHelper.WriteValue("Key_IsShowTranslatorTutorial", "0");
            else
                LastSettingHelper.WriteValue("Key_IsShowTranslatorTutorial", "1");
        }
        /// <summary>
        /// 鼠标左键按下
        /// </summary>
        /// <param name="parameter"></param>
        public void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            Window view = parameter.Parameter as Window;
            // Each press adds another MouseMove handler to the same window; every handler drags
            // the window while the left button is held.
            view.MouseMove += delegate (object sender, System.Windows.Input.MouseEventArgs e)
            {
                if (e.MouseDevice.LeftButton == MouseButtonState.Pressed)
                    view.DragMove();
            };
        }
    }
}
