using SoltaRix.Helpers;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The login of a network camera: the user name and password it asks for. With the check on,
    /// Login closes the window only when the camera accepts them; the caller keeps UserName and
    /// Password when the window closes with true.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        #region member

        /// <summary>
        /// Whether Login asks the camera before it accepts.
        /// </summary>
        private readonly bool isCheckAuthentication;

        /// <summary>
        /// The camera's key in the SDK.
        /// </summary>
        private readonly int deviceKey;

        #endregion

        #region attribute

        public ICommand LoginCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        private string deviceName;
        /// <summary>
        /// The camera logged into, with its network address.
        /// </summary>
        public string DeviceName
        {
            get { return deviceName; }
            set { deviceName = value; RaisePropertyChanged("DeviceName"); }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; RaisePropertyChanged("UserName"); }
        }

        private string password;
        /// <summary>
        /// Taken from the window's password box by Login.
        /// </summary>
        public string Password
        {
            get { return password; }
            set { password = value; RaisePropertyChanged("Password"); }
        }

        private string userNameText;
        public string UserNameText
        {
            get { return userNameText; }
            set { userNameText = value; RaisePropertyChanged("UserNameText"); }
        }

        private string passwordText;
        public string PasswordText
        {
            get { return passwordText; }
            set { passwordText = value; RaisePropertyChanged("PasswordText"); }
        }

        private string loginText;
        public string LoginText
        {
            get { return loginText; }
            set { loginText = value; RaisePropertyChanged("LoginText"); }
        }

        private string cancelText;
        public string CancelText
        {
            get { return cancelText; }
            set { cancelText = value; RaisePropertyChanged("CancelText"); }
        }

        #endregion

        #region method

        /// <summary>
        /// The login of the camera deviceKey (deviceName, macAddress); owner is not used by the
        /// window, which the caller shows.
        /// </summary>
        public LoginViewModel(object owner, bool isCheckAuthentication, int deviceKey, string deviceName, string macAddress)
        {
            this.isCheckAuthentication = isCheckAuthentication;
            this.deviceKey = deviceKey;
            DeviceName = string.IsNullOrEmpty(macAddress) ? deviceName : deviceName + " (" + macAddress + ")";
        }

        protected override void InitializedAttribute()
        {
            UserName = string.Empty;
            Password = string.Empty;
        }

        protected override void InitializedCommand()
        {
            LoginCommand = new DelegateCommand<object>(Login, obj => !string.IsNullOrEmpty(UserName));
            CancelCommand = new DelegateCommand<object>(obj => CloseWindow(obj as Window, false));
        }

        protected override void RegisterLanguageHandle()
        {
            Title = LanguageHelper.CurrentPackage["Key_Login_Title"];
            UserNameText = LanguageHelper.CurrentPackage["Key_Login_UserName"];
            PasswordText = LanguageHelper.CurrentPackage["Key_Login_Password"];
            LoginText = LanguageHelper.CurrentPackage["Key_Login_Login"];
            CancelText = LanguageHelper.CurrentPackage["Key_Common_Cancel"];
        }

        /// <summary>
        /// Takes the password from the window and, when asked to, lets the camera check the pair;
        /// a refused pair keeps the window open with a warning.
        /// </summary>
        private void Login(object obj)
        {
            Window window = obj as Window;
            PasswordBox passwordBox = window == null ? null : window.FindName("PasswordBox") as PasswordBox;
            Password = passwordBox == null ? string.Empty : passwordBox.Password;
            if (isCheckAuthentication)
            {
                bool accepted = false;
                try
                {
                    accepted = ViewModelLocator.GetInstance().IVideoManagerService.CheckNetDevAuthentication(deviceKey, UserName, Password);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                if (!accepted)
                {
                    LogHelper.LogInfo("camera " + deviceKey + " refused the login of " + UserName);
                    ShowDialogHelper.ShowAutoCloseWindow(string.Empty, LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_Login_Refused"]);
                    return;
                }
            }
            CloseWindow(window, true);
        }

        private static void CloseWindow(Window window, bool result)
        {
            if (window == null)
                return;
            window.DialogResult = result;
        }

        #endregion
    }
}
