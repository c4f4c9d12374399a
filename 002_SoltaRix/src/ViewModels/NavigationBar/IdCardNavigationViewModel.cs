/*
 * Backs the ID card mode of the navigation bar, holding its localized labels, option lists, enable
 * flags and the IDCardParameter that records the current choices. Nearly all behavior lives in
 * IdCardNavigationViewModelService: setup, command handlers and the capture steps each receive
 * this view model and act on its members. The base class drives the overridden hooks that fill
 * properties, build commands and apply language strings. The two UpdateNavigationParameter
 * overloads rebuild IDCardParameter from another view model or from saved values. Each overload
 * then publishes IDCardParameter as NavigationParameter.
 */
using SoltaRix.Helpers;
using SoltaRix.Models.NavigationBar;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels.Services.Navigation;
using System.ComponentModel;
using System.Linq;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// 身份证图相模式SelectView的方法类
    /// </summary>
    public class IdCardNavigationViewModel : BaseNavigationViewModel
    {
        #region 成员

        /// <summary>
        /// Public worker slot that starts as null; no member of this class assigns or starts it.
        /// </summary>
        public BackgroundWorker FolderImageProcessThread = null;
        private string photoButtonText;

        /// <summary>
        /// Backing field for the localized cropping label; it is set again on every language pass.
        /// </summary>
        private string croppingName;
        private string regionName;
        /// <summary>
        /// Region choices owned by this class; other option lists such as cropping or output format
        /// come from the base class.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Models.Navigation.RegionOptionModel> regionOptionModels;
        /// <summary>
        /// Backs IDCardTypeName, despite its different name; it holds the label text, not the
        /// selected type.
        /// </summary>
        private string identityFormatName;
        /// <summary>
        /// Backs IDCardTypeOptionModels, whose entries are matched by IDCardTypeMode when
        /// parameters are restored.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<Models.Navigation.IDCardTypeOptionModel> identityFormatOptionModels;

        #endregion 成员

        #region 命令

        /// <summary>
        /// 扫面图像命令
        /// </summary>
        public System.Windows.Input.ICommand PhotoCommand { get; set; }

        /// <summary>
        /// 区域选择命令
        /// </summary>
        public System.Windows.Input.ICommand SelectedRegionChangedCommand { get; set; }

        /// <summary>
        /// 切边修复命令
        /// </summary>
        public System.Windows.Input.ICommand SelectedCroppingChangedCommand { get; set; }

        /// <summary>
        /// 输出格式命令
        /// </summary>
        public System.Windows.Input.ICommand SelectedOutputFormatChangedCommand { get; set; }

        /// <summary>
        /// 图像设置命令
        /// </summary>
        public System.Windows.Input.ICommand ImageSettingChangedCommand { get; set; }

        /// <summary>
        /// 加载完成命令
        /// </summary>
        public System.Windows.Input.ICommand LoadedCommand { get; set; }

        #endregion 命令

        #region 属性
        /// <summary>
        /// Starts as true; its setter raises no PropertyChanged, unlike the other flags here.
        /// </summary>
        private bool captureButtonIsEnable = true;

        /// <summary>
        /// Starts as true; published through IsButtonEnabledByRegion with a change notification.
        /// </summary>
        private bool isButtonEnabledByRegion = true;

        private bool isImageSettingOptionEnabled = true;

        /// <summary>
        /// 拍照按钮是否可以使用
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get
            {
                return captureButtonIsEnable;
            }
            set
            {
                captureButtonIsEnable = value;
            }
        }

        /// <summary>
        /// 扫描按钮文字
        /// </summary>
        public string PhotoButtonText
        {
            get
            {
                return photoButtonText;
            }
            set
            {
                photoButtonText = value;
                RaisePropertyChanged("PhotoButtonText");
            }
        }
        /// <summary>
        /// 根据区域选择进行判断拍照按钮是否可以继续使用
        /// </summary>
        public bool IsButtonEnabledByRegion
        {
            get
            {
                return isButtonEnabledByRegion;
            }
            set
            {
                isButtonEnabledByRegion = value;
                RaisePropertyChanged("IsButtonEnabledByRegion");
            }
        }
        /// <summary>
        /// 根据名片模式进行判断图像选择是否可以继续使用
        /// </summary>
        public bool IsImageSettingOptionEnabled
        {
            get
            {
                return isImageSettingOptionEnabled;
            }
            set
            {
                isImageSettingOptionEnabled = value;
                RaisePropertyChanged("IsImageSettingOptionEnabled");
            }
        }
        private bool isPrefixEnabled = true;
        /// <summary>
        /// 根据名片模式进行判断Prefix命名文本框是否可以继续使用
        /// </summary>
        public bool IsPrefixEnabled
        {
            get
            {
                return isPrefixEnabled;
            }
            set
            {
                isPrefixEnabled = value;
                RaisePropertyChanged("IsPrefixEnabled");
            }
        }
        private bool isNameFormatOptionEnabled = true;
        /// <summary>
        /// 根据名片模式进行判断名片命名方式选择是否可以继续使用
        /// </summary>
        public bool IsNameFormatOptionEnabled
        {
            get
            {
                return isNameFormatOptionEnabled;
            }
            set
            {
                isNameFormatOptionEnabled = value;
                RaisePropertyChanged("IsNameFormatOptionEnabled");
            }
        }

        /// <summary>
        /// Created at construction, so the restore methods can assign its members without a null
        /// check; replacing it through the setter swaps the object that NavigationParameter is
        /// later pointed at.
        /// </summary>
        private IDCardParameterModel idCardParameter = new IDCardParameterModel();
        /// <summary>
        /// IDCard參數
        /// </summary>
        public IDCardParameterModel IDCardParameter
        {
            get
            {
                return idCardParameter;
            }
            set
            {
                idCardParameter = value;
                RaisePropertyChanged("IDCardParameter");
            }
        }

        /// <summary>
        /// 切边修复选择名字
        /// </summary>
        public string CroppingName
        {
            get
            {
                return croppingName;
            }
            set
            {
                croppingName = value;
                RaisePropertyChanged("CroppingName");
            }
        }

        /// <summary>
        /// 区域选择名字
        /// </summary>
        public string RegionName
        {
            get
            {
                return regionName;
            }
            set
            {
                regionName = value;
                RaisePropertyChanged("RegionName");
            }
        }

        /// <summary>
        /// 区域选择项集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Models.Navigation.RegionOptionModel> RegionOptionModels
        {
            get
            {
                return regionOptionModels;
            }
            set
            {
                regionOptionModels = value;
                RaisePropertyChanged("RegionOptionModels");
            }
        }

        /// <summary>
        /// 证件类型名
        /// </summary>
        public string IDCardTypeName
        {
            get
            {
                return identityFormatName;
            }

            set
            {
                identityFormatName = value;
                RaisePropertyChanged("IDCardTypeName");
            }
        }

        /// <summary>
        /// 证件类型选项集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Models.Navigation.IDCardTypeOptionModel> IDCardTypeOptionModels
        {
            get
            {
                return identityFormatOptionModels;
            }

            set
            {
                identityFormatOptionModels = value;
                RaisePropertyChanged("IDCardTypeOptionModels");
            }
        }

        private bool identityFormatIsEnable = true;
        /// <summary>
        /// 证件类型是否可用
        /// </summary>
        public bool IDCardTypeIsEnabled
        {
            get
            {
                return identityFormatIsEnable;
            }

            set
            {
                identityFormatIsEnable = value;
                RaisePropertyChanged("IDCardTypeIsEnabled");
            }
        }

        #endregion 属性

        #region 构造函数
        #endregion 构造函数

        #region 初始化方法
        /// <summary>
        /// 初始化属性
        /// </summary>
        protected override void InitializedAttribute()
        {
            // Runs the service initializers in a fixed order, each receiving this instance so it
            // can fill the matching option list, label or flag.
            IdCardNavigationViewModelService.InitializedModel(this);
            IdCardNavigationViewModelService.InitializedCropping(this);
            IdCardNavigationViewModelService.InitializedIdentityFormat(this);
            IdCardNavigationViewModelService.InitializedRegion(this);
            IdCardNavigationViewModelService.InitailizedImageSetting(this);
            IdCardNavigationViewModelService.InitailizedPrefix(this);
            IdCardNavigationViewModelService.InitailizedOutputFormat(this);
            IdCardNavigationViewModelService.InitailizedNameFormat(this);
        }

        /// <summary>
        /// 初始化命令
        /// </summary>
        protected override void InitializedCommand()
        {
            // Only PhotoCommand gets a can-execute delegate, CanPhoto; the other commands are
            // built from a handler alone.
            PhotoCommand = new LanleVel.MVVM.Framework.DelegateCommand<object>(IdCardNavigationViewModelService.Photo, IdCardNavigationViewModelService.CanPhoto);
            // Each selection command takes an EventCommandParameter, the same wrapper that
            // SelectedCroppingChanged builds by hand for tests.
            SelectedCroppingChangedCommand = new LanleVel.MVVM.Framework.DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(IdCardNavigationViewModelService.SelectedCroppingChanged);
            SelectedRegionChangedCommand = new LanleVel.MVVM.Framework.DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(IdCardNavigationViewModelService.SelectedRegionChanged);
            SelectedOutputFormatChangedCommand = new LanleVel.MVVM.Framework.DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(IdCardNavigationViewModelService.SelectedOutputFormatChanged);
            ImageSettingChangedCommand = new LanleVel.MVVM.Framework.DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(IdCardNavigationViewModelService.SelectedImageSettingChanged);
            // Routes the view's Loaded event to the service through the same parameter type.
            LoadedCommand = new LanleVel.MVVM.Framework.DelegateCommand<LanleVel.MVVM.Framework.EventCommandParameter>(IdCardNavigationViewModelService.Loaded);
        }

        /// <summary>
        /// 注册语言切换事件
        /// </summary>
        protected override void RegisterLanguageHandle()
        {
            // Each label is read from the current language package by key, so switching language
            // means running this method again.
            AutoRotateText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Check_TextOrientation"];
            EdgeRestoreText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Check_EdgeFixing"];
            ScanName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_ScanMode"];
            CroppingName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Cropping"];
            // After a label is set, UpdateOptionDisplayName refreshes the display text of that
            // option list so the choices match the new language.
            UpdateOptionDisplayName(CroppingOptionModels);
            ImageSettingName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_ImageSettings"];
            UpdateOptionDisplayName(ImageSettingOptionModels);
            PrefixName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Prefix"];
            PrefixToolTip = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_Prefix_ToolTip"];
            // The name-format label is the only one not read by a fixed key; it comes from the
            // text stored in App.SoftwareModel.NamedByText through LanguageSetHelper.
            NameFormatName = LanguageSetHelper.GetLanguage(App.SoftwareModel.NamedByText);
            UpdateOptionDisplayName(NameFormatOptionModels);
            OutputFormatName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_OutputFormat"];
            UpdateOptionDisplayName(OutputFormatOptionModels);
            // The region and ID type labels and lists belong to this class, so they are refreshed
            // here alongside the inherited ones.
            RegionName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["REGIONKEY"];
            UpdateOptionDisplayName(RegionOptionModels);
            IDCardTypeName = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["Key_IDType"];
            UpdateOptionDisplayName(IDCardTypeOptionModels);
            // The capture button text uses the scan function key.
            PhotoButtonText = LanleVel.MVVM.Framework.LanguageHelper.CurrentPackage["SCANFUNCTIONKEY"];
        }
        #endregion 初始化方法

        #region 为了给TestCase使用的方法

        /// <summary>
        /// 切边修复
        /// </summary>
        public override void SelectedCroppingChanged()
        {
            // Wraps this view model as the event parameter, so the service handler gets the same
            // input it would get from SelectedCroppingChangedCommand.
            IdCardNavigationViewModelService.SelectedCroppingChanged(new LanleVel.MVVM.Framework.EventCommandParameter()
            {
                Parameter = this
            });
        }

        /// <summary>
        /// 拍照按钮是否可用
        /// </summary>
        /// <returns>可用与否</returns>
        public override bool CaptrueButtonIsEnabled()
        {
            // Uses the same CanPhoto check that PhotoCommand uses for its can-execute state.
            return IdCardNavigationViewModelService.CanPhoto(this);
        }
        #region for Demo

        public override bool BeforeCapture(ServiceModel service, System.Collections.Generic.List<BasePageModel> pageModels)
        {
            // Only the service and this view model are passed on; the pageModels list is ignored
            // here and in CaptureM and AfterCapture.
            return IdCardNavigationViewModelService.BeforeCapture(service, this);
        }

        public override bool CaptureM(ServiceModel serviceModel, System.Collections.Generic.List<BasePageModel> pageModels)
        {
            // Returns the service's result unchanged to the caller of the capture sequence.
            return IdCardNavigationViewModelService.CaptureM(serviceModel, this);
        }

        public override void AfterCapture(ServiceModel serviceModel, System.Collections.Generic.List<BasePageModel> pageModels)
        {
            // Last step after BeforeCapture and CaptureM, again with this view model as context.
            IdCardNavigationViewModelService.AfterCapture(serviceModel, this);
        }
        #endregion for Demo
        /// <summary>
        /// 更新IDCard操作项参数
        /// </summary>
        /// <param name="srcVm">操作项来源</param>
        public override void UpdateNavigationParameter(BaseNavigationViewModel srcVm)
        {
            // srcVm must be an IdCardNavigationViewModel; otherwise the as-cast gives null and
            // reading its IDCardParameter throws a NullReferenceException after GUID has already
            // been copied.
            IdCardNavigationViewModel idCardNavigationViewModel = srcVm as IdCardNavigationViewModel;
            GUID = srcVm.GUID;
            IDCardParameter.ChildPath = idCardNavigationViewModel.IDCardParameter.ChildPath;
            // The option object is not copied; the option with the same mode is looked up in this
            // instance's own list, so the parameter refers to the objects bound to this view. If
            // no option has that mode, FirstOrDefault leaves the member null.
            IDCardParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode == idCardNavigationViewModel.IDCardParameter.Cropping.CroppingMode);
            IDCardParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode == idCardNavigationViewModel.IDCardParameter.ImageSetting.ImageSettingMode);
            IDCardParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode == idCardNavigationViewModel.IDCardParameter.NameFormat.NameFormatMode);
            IDCardParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode == idCardNavigationViewModel.IDCardParameter.OutputFormat.OutputFormatMode);
            // Region and ID type are matched the same way, by enum mode, against this class's own
            // collections.
            IDCardParameter.Region = RegionOptionModels.FirstOrDefault(o => o.RegionMode == idCardNavigationViewModel.IDCardParameter.Region.RegionMode);
            IDCardParameter.SelectedIDCardType = IDCardTypeOptionModels.FirstOrDefault(o => o.IDCardTypeMode == idCardNavigationViewModel.IDCardParameter.SelectedIDCardType.IDCardTypeMode);
            // NavigationParameter then points at the same IDCardParameter object, so later edits
            // to it show through both.
            NavigationParameter = IDCardParameter;
        }

        /// <summary>
        /// 更新操作项参数
        /// </summary>
        /// <param name="navigationValuesModel">设置值</param>
        public override void UpdateNavigationParameter(NavigationValuesModel navigationValuesModel)
        {
            // The base method runs first; the ID card members are then set from the saved strings.
            base.UpdateNavigationParameter(navigationValuesModel);
            IDCardParameter.ChildPath = navigationValuesModel.ChildPath;
            // Saved values are strings, so each option matches when its mode's ToString() equals
            // the stored text exactly, including case. A stored value that differs only in case,
            // or names no current mode, leaves that member null.
            IDCardParameter.Cropping = CroppingOptionModels.FirstOrDefault(o => o.CroppingMode.ToString() == navigationValuesModel.Cropping);
            IDCardParameter.ImageSetting = ImageSettingOptionModels.FirstOrDefault(o => o.ImageSettingMode.ToString() == navigationValuesModel.ImageSetting);
            IDCardParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(o => o.NameFormatMode.ToString() == navigationValuesModel.NameFormat);
            IDCardParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(o => o.OutputFormatMode.ToString() == navigationValuesModel.OutputFormat);
            IDCardParameter.Region = RegionOptionModels.FirstOrDefault(o => o.RegionMode.ToString() == navigationValuesModel.Region);
            // Only the ID type comparison lowercases both sides, so a stored IdentityFormat
            // matches whatever its casing. A null IdentityFormat throws when ToLower is called on
            // it.
            IDCardParameter.SelectedIDCardType = IDCardTypeOptionModels.FirstOrDefault(o => o.IDCardTypeMode.ToString().ToLower() == navigationValuesModel.IdentityFormat.ToLower());
            // As in the other overload, the rebuilt IDCardParameter becomes the active navigation
            // parameter.
            NavigationParameter = IDCardParameter;
        }

        #endregion 为了给TestCase使用的方法
    }
}
