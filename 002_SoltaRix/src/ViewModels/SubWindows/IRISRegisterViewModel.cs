/*
 * Runs a registration window. It fills localized labels, collects first name, last name, company,
 * email, device model and country, checks them, and shows either a form grid or a success grid.
 * The window's events and buttons reach the private handlers through commands built in
 * InitializedCommand. Loaded picks the grid from a stored success flag and pre-fills the device
 * model. PrivacyClick turns the register button on or off. Register checks the fields, runs a
 * background step and handles its result on the UI dispatcher. On success it stores the flag, so
 * the next Loaded opens on the success grid.
 */
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Models.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels.SubWindows
{
    class IRISRegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// All command properties are assigned once in InitializedCommand. Each handler except
        /// Hyperlink gets the window it acts on from the command parameter, directly or through
        /// EventCommandParameter.Parameter.
        /// </summary>
        public ICommand ContinueCommand { get; set; }
        public ICommand PrivacyClickCommand { get; set; }

        public ICommand HyperlinkClick { get; set; }

        public ICommand WinCloseCommand { get; set; }

        public ICommand RegisterCommand { get; set; }

        public ICommand WinLoadedCommand { get; set; }
        public ICommand MouseLeftButtonDownCommand { get; set; }

        private string registerSuccessText;
        /// <summary>
        /// This property and every string property down to RegisterNowBtnText hold label text.
        /// RegisterLanguageHandle sets each one from the language package, and each assignment
        /// raises PropertyChanged so bound text refreshes.
        /// </summary>
        public string RegisterSuccessText
        {
            get { return registerSuccessText; }
            set { registerSuccessText = value; RaisePropertyChanged("RegisterSuccessText"); }
        }

        private string continueText;
        public string ContinueText
        {
            get { return continueText; }
            set { continueText = value; RaisePropertyChanged("ContinueText"); }
        }

        private string registerIRISTip;
        public string RegisterIRISTip
        {
            get { return registerIRISTip; }
            set { registerIRISTip = value; RaisePropertyChanged("RegisterIRISTip"); }
        }
        private string onlineRegisterIRISTip;
        public string OnlineRegisterIRISTip
        {
            get { return onlineRegisterIRISTip; }
            set { onlineRegisterIRISTip = value; RaisePropertyChanged("OnlineRegisterIRISTip"); }
        }

        private string countryText;
        public string CountryText
        {
            get { return countryText; }
            set { countryText = value; RaisePropertyChanged("CountryText"); }
        }

        private string firstNameText;
        public string FirstNameText
        {
            get { return firstNameText; }
            set { firstNameText = value; RaisePropertyChanged("FirstNameText"); }
        }

        private string lastNameText;
        public string LastNameText
        {
            get { return lastNameText; }
            set { lastNameText = value; RaisePropertyChanged("LastNameText"); }
        }
        private string companyText;
        public string CompanyText
        {
            get { return companyText; }
            set { companyText = value; RaisePropertyChanged("CompanyText"); }
        }

        private string emailText;
        public string EmailText
        {
            get { return emailText; }
            set { emailText = value; RaisePropertyChanged("EmailText"); }
        }
        private string deviceModelText;
        public string DeviceModelText
        {
            get { return deviceModelText; }
            set { deviceModelText = value; RaisePropertyChanged("DeviceModelText"); }
        }

        private string whyRegisterTip;
        public string WhyRegisterTip
        {
            get { return whyRegisterTip; }
            set { whyRegisterTip = value; RaisePropertyChanged("WhyRegisterTip"); }
        }
        private string freeUpdateText;
        public string FreeUpdateText
        {
            get { return freeUpdateText; }
            set { freeUpdateText = value; RaisePropertyChanged("FreeUpdateText"); }
        }
        private string freeUpdateText2;
        public string FreeUpdateText2
        {
            get { return freeUpdateText2; }
            set { freeUpdateText2 = value; RaisePropertyChanged("FreeUpdateText2"); }
        }

        private string membershipOffersText;
        public string MembershipOffersText
        {
            get { return membershipOffersText; }
            set { membershipOffersText = value; RaisePropertyChanged("MembershipOffersText"); }
        }

        private string technicalSupportText;
        public string TechnicalSupportText
        {
            get { return technicalSupportText; }
            set { technicalSupportText = value; RaisePropertyChanged("TechnicalSupportText"); }
        }


        private string receiveUserTips;
        public string ReceiveUserTips
        {
            get { return receiveUserTips; }
            set { receiveUserTips = value; RaisePropertyChanged("ReceiveUserTips"); }
        }
        private string receiveNewsLetterText;
        public string ReceiveNewsLetterText
        {
            get { return receiveNewsLetterText; }
            set { receiveNewsLetterText = value; RaisePropertyChanged("ReceiveNewsLetterText"); }
        }
        private string acceptGeneralConditionsText;
        public string AcceptGeneralConditionsText
        {
            get { return acceptGeneralConditionsText; }
            set { acceptGeneralConditionsText = value; RaisePropertyChanged("AcceptGeneralConditionsText"); }
        }
        private string privacyPolicyText;
        public string PrivacyPolicyText
        {
            get { return privacyPolicyText; }
            set { privacyPolicyText = value; RaisePropertyChanged("PrivacyPolicyText"); }
        }
        private string requiredFieldsText;
        public string RequiredFieldsText
        {
            get { return requiredFieldsText; }
            set { requiredFieldsText = value; RaisePropertyChanged("RequiredFieldsText"); }
        }

        private string registerNowBtnText;
        public string RegisterNowBtnText
        {
            get { return registerNowBtnText; }
            set { registerNowBtnText = value; RaisePropertyChanged("RegisterNowBtnText"); }
        }
        /// <summary>
        /// The form grid starts visible and the success grid collapsed. Loaded and the success path
        /// of Register always set the two together, one Visible and the other Collapsed.
        /// </summary>
        private Visibility registeringGridVisible = Visibility.Visible;
        public Visibility RegisteringGridVisible
        {
            get { return registeringGridVisible; }
            set { registeringGridVisible = value; RaisePropertyChanged("RegisteringGridVisible"); }
        }
        private Visibility registeredGridVisible = Visibility.Collapsed;
        public Visibility RegisteredGridVisible
        {
            get { return registeredGridVisible; }
            set { registeredGridVisible = value; RaisePropertyChanged("RegisteredGridVisible"); }
        }

        /// <summary>
        /// The field starts as true, but InitializedAttribute sets the property to false. The
        /// button therefore stays disabled until PrivacyClick sees the privacy box checked.
        /// Register also clears it while its background step runs.
        /// </summary>
        private bool registerEnabled = true;
        public bool RegisterEnabled
        {
            get { return registerEnabled; }
            set { registerEnabled = value; RaisePropertyChanged("RegisterEnabled"); }
        }

        /// <summary>
        /// This and the following border brushes start black. Register sets a field's brush to Red
        /// when that field fails its check.
        /// </summary>
        private SolidColorBrush firstNameBorderBrush = Brushes.Black;
        public SolidColorBrush FirstNameBorderBrush
        {
            get { return firstNameBorderBrush; }
            set { firstNameBorderBrush = value; RaisePropertyChanged("FirstNameBorderBrush"); }
        }


        private SolidColorBrush lastNameBrush = Brushes.Black;
        public SolidColorBrush LastNameBrush
        {
            get { return lastNameBrush; }
            set { lastNameBrush = value; RaisePropertyChanged("LastNameBrush"); }
        }
        private SolidColorBrush companyBrush = Brushes.Black;
        public SolidColorBrush CompanyBrush
        {
            get { return companyBrush; }
            set { companyBrush = value; RaisePropertyChanged("CompanyBrush"); }
        }
        private SolidColorBrush emailBrush = Brushes.Black;
        public SolidColorBrush EmailBrush
        {
            get { return emailBrush; }
            set { emailBrush = value; RaisePropertyChanged("EmailBrush"); }
        }

        private SolidColorBrush deviceMoelBrush = Brushes.Black;
        public SolidColorBrush DeviceMoelBrush
        {
            get { return deviceMoelBrush; }
            set { deviceMoelBrush = value; RaisePropertyChanged("DeviceMoelBrush"); }
        }


        /// <summary>
        /// Country entries for the form. Loaded adds items only through the UI dispatcher, because
        /// the collection may be bound to the view.
        /// </summary>
        private ObservableCollection<IRISRegisCountryModel> countrys = new ObservableCollection<IRISRegisCountryModel>();
        public ObservableCollection<IRISRegisCountryModel> Countrys
        {
            get { return countrys; }
            set { countrys = value; RaisePropertyChanged("Countrys"); }
        }

        private IRISRegisCountryModel curCountry;
        public IRISRegisCountryModel CurCountry
        {
            get { return curCountry; }
            set
            {
                curCountry = value;
                RaisePropertyChanged("CurCountry");
                // The check runs after PropertyChanged has been raised, so a country missing its
                // Code or CountryName is already stored and announced when the exception is
                // thrown. Assigning null throws a NullReferenceException on this line instead of
                // the custom exception.
                if (curCountry.Code == null || curCountry.CountryName == null)
                    throw new Exception("null！");
            }
        }

        private string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { firstName = value; RaisePropertyChanged("FirstName"); }
        }


        private string lastName;
        public string LastName
        {
            get { return lastName; }
            set { lastName = value; RaisePropertyChanged("LastName"); }
        }
        /// <summary>
        /// Company defaults to an empty string, unlike the other inputs, which start as null.
        /// Register does not check it, so it may stay empty.
        /// </summary>
        private string company = "";
        public string Company
        {
            get { return company; }
            set { company = value; RaisePropertyChanged("Company"); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { email = value; RaisePropertyChanged("Email"); }
        }
        private string deviceModel;
        public string DeviceModel
        {
            get { return deviceModel; }
            set { deviceModel = value; RaisePropertyChanged("DeviceModel"); }
        }
        private bool receiveNewsLetterIsChecked;
        public bool ReceiveNewsLetterIsChecked
        {
            get { return receiveNewsLetterIsChecked; }
            set { receiveNewsLetterIsChecked = value; RaisePropertyChanged("ReceiveNewsLetterIsChecked"); }
        }

        /// <summary>
        /// Sets the starting state of the button: registering stays disabled until the privacy box
        /// is checked.
        /// </summary>
        protected override void InitializedAttribute()
        {
            RegisterEnabled = false;
        }
        /// <summary>
        /// Each command wraps one private handler below. The EventCommandParameter commands get the
        /// window from the event parameter; Register, PrivacyClick and Continue take the window
        /// itself as the parameter.
        /// </summary>
        protected override void InitializedCommand()
        {
            MouseLeftButtonDownCommand = new DelegateCommand<EventCommandParameter>(MouseLeftButtonDown);
            WinLoadedCommand = new DelegateCommand<EventCommandParameter>(Loaded);

            WinCloseCommand = new DelegateCommand<EventCommandParameter>(Closing);
            RegisterCommand = new DelegateCommand<object>(Register);

            HyperlinkClick = new DelegateCommand<EventCommandParameter>(Hyperlink);

            PrivacyClickCommand = new DelegateCommand<object>(PrivacyClick);
            ContinueCommand = new DelegateCommand<object>(Continue);
        }

        protected override void RegisterLanguageHandle()
        {
            // Copies each label from the current language package by key. Because every setter
            // raises PropertyChanged, calling this again swaps all visible text in place.
            var package = LanguageHelper.CurrentModel.Package;
            RegisterIRISTip = package["Key_IRISRegister_RegisterTip"];
            OnlineRegisterIRISTip = package["Key_IRISRegister_OnlineRegisterTip"];
            CountryText = package["Key_IRISRegister_Country"];
            FirstNameText = package["Key_IRISRegister_FirstNameText"];
            LastNameText = package["Key_IRISRegister_LastNameText"];
            CompanyText = package["Key_IRISRegister_Company"];
            EmailText = package["Key_IRISRegister_Email"];
            DeviceModelText = package["Key_IRISRegister_DeviceModel"];
            WhyRegisterTip = package["Key_IRISRegister_WhyRegisterTip"];
            FreeUpdateText = package["Key_IRISRegister_FreeUpdateText"];
            FreeUpdateText2 = package["Key_IRISRegister_FreeUpdateText2"];
            MembershipOffersText = package["Key_IRISRegister_MembershipOffersText"];

            TechnicalSupportText = package["Key_IRISRegister_TechnicalSupportText"];
            ReceiveUserTips = package["Key_IRISRegister_ReceiveUserTips"];
            ReceiveNewsLetterText = package["Key_IRISRegister_ReceiveNewsLetterText"];
            AcceptGeneralConditionsText = package["Key_IRISRegister_AcceptGeneralConditionsText"];
            PrivacyPolicyText = package["Key_IRISRegister_PrivacyPolicyText"];
            RequiredFieldsText = package["Key_IRISRegister_RequiredFieldsText"];
            RegisterNowBtnText = package["Key_IRISRegister_RegisterNowBtnText"];
            RegisterSuccessText = package["Key_IRISRegister_RegisterSuccessText"];
            ContinueText = package["Key_IRISRegister_Continue"];

        }
        /// <summary>
        /// 隐私保护政策点击响应函数
        /// </summary>
        /// <param name="obj"></param>
        private void PrivacyClick(object obj)
        {
            // Needs the registration window itself so it can read PrivacyBox. Any other parameter
            // is ignored and the button state stays as it is.
            var win = obj as IRISRegisterWin;
            if (win == null)
                return;
            // IsChecked is a nullable bool, and .Value throws InvalidOperationException if the box
            // is ever indeterminate (null). Checked enables registering and unchecked disables it.
            if (win.PrivacyBox.IsChecked.Value == true)
            {

                RegisterEnabled = true;
            }
            else
            {
                RegisterEnabled = false;
            }

        }

        private void Continue(object obj)
        {
            // Closes the window passed as parameter. A parameter that is not a Window does
            // nothing.
            var win = obj as Window;
            if (win == null)
                return;
            win.Close();
        }

        /// <summary>
        /// Opens the privacy policy page through the shell's default handler. The event parameter
        /// is not read.
        /// </summary>
        private void Hyperlink(EventCommandParameter parameter)
        {
            try
            {

                string url = "https://www.vendor-portal.example/EN-ROW/c1783/Privacy-Policy.aspx";
                // The fixed address already begins with http, so this prefix branch is not taken.
                // It only matters if the address becomes a bare host name.
                if (!url.StartsWith("http"))
                {
                    url = "http://" + url;
                }
                // Building the Uri throws UriFormatException for a malformed address before
                // Process.Start runs. The catch logs any failure, so the click then has no visible
                // effect.
                var uri = new Uri(url);

                Process.Start(url);

            }
            catch (Exception err)
            {
                LogHelper.LogError(err);
            }

        }
        /// <summary>
        /// 校验Email是否合法正则表达式
        /// </summary>
        bool InvalidEmail(string email)
        {
            // Returns true only when the address matches, and false for null, empty or
            // non-matching input, so callers negate it to detect an error.
            if (string.IsNullOrEmpty(email))
                return false;
            Regex regex = new Regex(@"^[\w-.]+@([\w-]+\.)+[a-zA-Z]{2,}$");
            var match = regex.Match(email);
            return match.Success;
        }

        /// <summary>
        /// Checks the form, then runs a background step and updates the grids from its result on
        /// the UI thread. The try covers only the synchronous part: exceptions there are logged
        /// with their stack trace and the window passed in is closed. Code in the continuation runs
        /// after Register has returned, so this catch does not see it.
        /// </summary>
        private void Register(object parameter)
        {
            var win = parameter as Window;
            try
            {
                // With no internet connection the method returns silently: no field is marked and
                // no message is shown.
                if (!HttpHelper.CheckInternetConnection())
                {
                    return;
                }

                // Every field is checked before returning, so all failing fields turn red on the
                // same click rather than one per click.
                var isError = false;

                if (string.IsNullOrEmpty(FirstName))
                {
                    FirstNameBorderBrush = Brushes.Red;
                    isError = true;
                }

                if (string.IsNullOrEmpty(LastName))
                {
                    LastNameBrush = Brushes.Red;
                    isError = true;
                }
                // InvalidEmail returns true for a well-formed address. The negation therefore
                // marks the field red for null, empty or malformed input.
                if (!InvalidEmail(Email))
                {
                    EmailBrush = Brushes.Red;
                    isError = true;
                }
                // Loaded pre-fills DeviceModel with the software name, so this check fails only if
                // the user clears the field.
                if (string.IsNullOrEmpty(DeviceModel))
                {
                    DeviceMoelBrush = Brushes.Red;
                    isError = true;
                }
                if (isError)
                {
                    return;
                }

                // Takes the first two letters of the UI culture name; for example "en-US" gives
                // "en". A culture name shorter than two characters makes Substring throw, and the
                // outer catch then logs the error and closes the window.
                var language = System.Globalization.CultureInfo.CurrentUICulture.Name.ToLower().Substring(0, 2);
                string productName = App.SoftwareModel.Soft_Name;
                string productVersion = App.SoftwareModel.VersionLabelText;

                string osName = ApplicationHelper.GetCurrentWindowsVersion();
                string noOcrDevice = "";
                string wantMarketingInfo = "1";
                if (ReceiveNewsLetterIsChecked)
                    wantMarketingInfo = "1";
                else wantMarketingInfo = "0";
                string wantInternatInfo = "1";

                // The checks above ensure FirstName, LastName, Email and DeviceModel are non-empty
                // here. If no country has been selected, CurCountry is null, the CurCountry line
                // throws NullReferenceException, and the outer catch closes the window.
                var name = FirstName.Clone().ToString();
                var surName = LastName.Clone().ToString();
                var company = Company.Clone().ToString();
                var email = Email.Clone().ToString();
                var country = CurCountry.Code.Clone().ToString();
                var ocrDevice = DeviceModel.Clone().ToString();
                // Spaces are removed from the product name before joining. For example, "Solta
                // Rix" with version "2.1" gives "SoltaRix-2.1-IRIS".
                string software = productName.Replace(" ", "") + "-" + productVersion + "-IRIS";
                // Disables the button so a second click cannot start another run while this one is
                // pending. Both branches of the continuation turn it back on.
                RegisterEnabled = false;
                // The task's bool result picks the branch in the continuation. An exception caught
                // inside the task is logged by message and turned into false.
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                       {
                           try
                           {
                               var result = true;
                               return result;
                           }
                           catch (Exception err)
                           {
                               LogHelper.LogError(err.Message);
                               return false;
                           }

                       }).ContinueWith(r =>
                        {
                            // ContinueWith can run off the UI thread, so the grid changes, the
                            // settings writes and the dialog go through a blocking Invoke on the
                            // application dispatcher.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                if (r.Result)
                                {
                                    RegisteredGridVisible = Visibility.Visible;
                                    RegisteringGridVisible = Visibility.Collapsed;
                                    // Loaded reads this stored flag, so reopening the window goes
                                    // straight to the success grid. The second setting is stored
                                    // as the string "0", not as a bool.
                                    LastSettingHelper.WriteValue("Key_IRIS_IsRegisterSuccessed", true);
                                    LastSettingHelper.WriteValue("Key_IsShowIRIS", "0");

                                }
                                else
                                {
                                    // On failure a self-closing notice is shown and the form grid
                                    // stays visible for another try.
                                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
                                         LanguageHelper.CurrentPackage[GenericKey.Key_Internet_ToBeDown]);
                                }
                                RegisterEnabled = true;
                            });
                        });

            }
            catch (Exception err)
            {
                LogHelper.LogError(err.StackTrace);
                if (win == null)
                    return;
                win.Close();
            }

        }

        private void Closing(EventCommandParameter parameter)
        {
            // Closes the window carried in the event parameter. A null EventCommandParameter would
            // throw before the type test.
            var win = parameter.Parameter as Window;
            if (win == null) return;
            win.Close();
        }

        private void MouseLeftButtonDown(EventCommandParameter parameter)
        {
            // WPF's DragMove throws InvalidOperationException unless the left mouse button is
            // pressed, so this must run only from a left-button-down event.
            var win = parameter.Parameter as Window;
            if (win == null) return;
            win.DragMove();
        }
        private void Loaded(EventCommandParameter parameter)
        {
            var win = parameter.Parameter as Window;
            if (win == null) return;
            // Both visibilities are set on every load, so the shown grid follows the stored flag
            // rather than the field defaults.
            var isSuccess =
                LastSettingHelper.ReadValue<bool>("Key_IRIS_IsRegisterSuccessed");
            if (isSuccess)
            {
                RegisteredGridVisible = Visibility.Visible;
                RegisteringGridVisible = Visibility.Collapsed;
            }
            else
            {
                RegisteredGridVisible = Visibility.Collapsed;
                RegisteringGridVisible = Visibility.Visible;
            }


            // Pre-filling here is what lets the DeviceModel check in Register pass without user
            // input.
            DeviceModel = App.SoftwareModel.Soft_Name;

            var excelName = System.AppDomain.CurrentDomain.BaseDirectory + "//OCR//IRIS_RegisterLanguages.xlsx";
            // Without the workbook under the OCR folder of the base directory, the method ends
            // here and Countrys stays empty.
            if (!System.IO.File.Exists(excelName)) return;
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var fileStream = System.IO.File.Open(excelName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.Data.DataSet result = new System.Data.DataSet();
                if (result.Tables != null && result.Tables.Count > 0)
                {
                    var cols = result.Tables[0].Columns.Count;
                    var rows = result.Tables[0].Rows.Count;
                    for (int i = 0; i < rows; i++)
                    {
                        IRISRegisCountryModel country = new IRISRegisCountryModel();
                        for (int j = 0; j < cols; j++)
                        {
                            if (i != 0)
                            {
                                var strValue = result.Tables[0].Rows[i][j].ToString();
                                if (j == 0)
                                {
                                    country.Code = strValue;
                                }
                                if (j == 1)
                                {
                                    country.CountryName = strValue;
                                }

                            }
                        }
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Countrys.Add(country);

                        }), null);

                    }
                }
            }).ContinueWith((r) =>
            {
            });
        }
    }
}
