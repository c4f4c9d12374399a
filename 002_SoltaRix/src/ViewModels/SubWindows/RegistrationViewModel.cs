/*
 * Supplies the texts and commands of a registration window, choosing its wording by product
 * edition. RegisterLanguageHandle fills the title, body lines, check and OK labels, button text
 * and link text, using separate key sets for the IRIS and GALVALIX editions. Body and label text
 * comes from the current language package; link text comes from stored settings. Every command
 * forwards to a static handler in RegistrationViewModelService, so the view model holds no state
 * beyond its display strings.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.SubWindows
{
    public class RegistrationViewModel : BaseViewModel
    {
        public RegistrationViewModel()
        {

        }
        /// <summary>
        /// Each command is created once in InitializedCommand and forwards straight to a static
        /// method of RegistrationViewModelService, which receives only the command parameter.
        /// </summary>
        public ICommand WinCloseCommand { get; set; }
        public ICommand HyperlinkClick { get; set; }
        public ICommand RegisterCommand { get; set; }
        public ICommand RegistCheckCommand { get; set; }

        /// <summary>
        /// Several backing fields below have names unrelated to their properties. Each property
        /// reads and writes only the field declared just above it.
        /// </summary>
        private string preTitle;
        public string RegistTitle
        {
            get { return preTitle; }
            set
            {
                preTitle = value;
                RaisePropertyChanged("RegistTitle");
            }
        }
        private string companyLabelText;
        public string RegistText1
        {
            get { return companyLabelText; }
            set
            {
                companyLabelText = value;
                RaisePropertyChanged("RegistText1");
            }
        }
        private string firmwareVer;
        public string RegistText2
        {
            get { return firmwareVer; }
            set
            {
                firmwareVer = value;
                RaisePropertyChanged("RegistText2");
            }
        }
        private string cameraModel;
        public string RegistText3
        {
            get { return cameraModel; }
            set
            {
                cameraModel = value;
                RaisePropertyChanged("RegistText3");
            }
        }


        private string registText4;
        public string RegistText4
        {
            get { return registText4; }
            set { registText4 = value; RaisePropertyChanged("RegistText4"); }
        }

        private string registText5;
        public string RegistText5
        {
            get { return registText5; }
            set { registText5 = value; RaisePropertyChanged("RegistText5"); }
        }

        private string registText6;
        public string RegistText6
        {
            get { return registText6; }
            set { registText6 = value; RaisePropertyChanged("RegistText6"); }
        }
        private string registText6Before;
        public string RegistText6Before
        {
            get { return registText6Before; }
            set { registText6Before = value; RaisePropertyChanged("RegistText6Before"); }
        }

        private string registText6After;
        public string RegistText6After
        {
            get { return registText6After; }
            set { registText6After = value; RaisePropertyChanged("RegistText6After"); }
        }
        private string urlLinkText;
        public string UrlLinkText
        {
            get { return urlLinkText; }
            set
            {
                urlLinkText = value; RaisePropertyChanged("UrlLinkText");
            }
        }

        /// <summary>
        /// RegistText7 and RegistText8 raise no PropertyChanged. A binding that has already read
        /// them will not see a later assignment.
        /// </summary>
        private string registText7;
        public string RegistText7
        {
            get { return registText7; }
            set { registText7 = value; }
        }
        private string registText8;
        public string RegistText8
        {
            get { return registText8; }
            set { registText8 = value; }
        }

        private string maxResolution;
        public string RegistTextCheck
        {
            get { return maxResolution; }
            set { maxResolution = value; RaisePropertyChanged("RegistTextCheck"); }
        }

        private string deviceName;
        public string RegistTextOk
        {
            get { return deviceName; }
            set { deviceName = value; RaisePropertyChanged("RegistTextOk"); }
        }
        private string registerButtonText;
        public string RegisterButtonText
        {
            get { return registerButtonText; }
            set
            {
                // The equality guard skips both the store and the notification when the same text
                // is assigned again.
                if (registerButtonText == value)
                    return;
                registerButtonText = value;
                RaisePropertyChanged("RegisterButtonText");
            }
        }


        protected override void InitializedAttribute()
        {

        }
        protected override void InitializedCommand()
        {
            // The two EventCommandParameter commands come from view events; Register and WinClose
            // take a plain object parameter.
            HyperlinkClick = new DelegateCommand<EventCommandParameter>(RegistrationViewModelService.HyperlinkClick);
            RegistCheckCommand = new DelegateCommand<EventCommandParameter>(RegistrationViewModelService.RegistCheck);
            WinCloseCommand = new DelegateCommand<object>(RegistrationViewModelService.WinClose);
            RegisterCommand = new DelegateCommand<object>(RegistrationViewModelService.Register);

        }

        protected override void RegisterLanguageHandle()
        {

            // Body and label texts come from the language package. Link text comes from stored
            // settings rather than translations.
            var package = LanguageHelper.CurrentPackage;
            // Only IRIS and GALVALIX are handled. Any other edition leaves every text as it was,
            // which is null on the first call.
            if (VersionHelper.GetVersionMode() == VersionEnum.IRIS)
            {
                RegistText1 = package["Key_Regist_IRIS_1"];
                RegistText2 = package["Key_Regist_IRIS_2"];
                // IRIS uses one stored link for every UI language.
                UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_IRISLink");
                RegistText3 = package["Key_Regist_IRIS_3"];
                RegistText4 = package["Key_Regist_IRIS_4"];
                RegistText5 = package["Key_Regist_IRIS_5"];
                RegistText6 = package["Key_Regist_IRIS_6"];
                RegistText6Before = package["Key_Regist_IRIS_6_Before"];
                RegistText6After = package["Key_Regist_IRIS_6_After"];
                RegistText7 = package["Key_Regist_IRIS_7"];
                RegistText8 = package["Key_Regist_IRIS_8"];
                RegistTitle = package["Key_Regist_Title"];
                RegistTextCheck = package["Key_Regist_IRIS_Check"];
                RegistTextOk = package["Key_WaterMark_Ok"];
                RegisterButtonText = package["Key_IRIS_Help_RegisterDesk"];
            }
            else if (VersionHelper.GetVersionMode() == VersionEnum.GALVALIX)
            {
                // GALVALIX sets no title, button text, RegistText6 variants, or RegistText7 and
                // RegistText8. Those keep any earlier value.
                RegistText1 = package["Key_Regist_GALVALIX_1"];
                RegistText2 = package["Key_Regist_GALVALIX_2"];
                // The Chinese UI reads its own link setting; every other language uses the _EN
                // setting.
                if (LanguageHelper.CurrentLanguage == "zh-cn")
                {
                    UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_GALVALIXLink");
                }
                else
                {
                    UrlLinkText = LastSettingHelper.ReadValue<string>("Key_Register_GALVALIXLink_EN");
                }
                RegistText3 = package["Key_Regist_GALVALIX_3"];
                RegistText4 = package["Key_Regist_GALVALIX_4"];
                RegistText5 = package["Key_Regist_GALVALIX_5"];

                // GALVALIX puts its sixth text into RegistTextCheck instead of a RegistText6
                // property.
                RegistTextCheck = package["Key_Regist_GALVALIX_6"];
                RegistTextOk = package["Key_WaterMark_Ok"];
            }

        }

    }
}
