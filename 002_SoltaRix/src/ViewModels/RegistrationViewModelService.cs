using SoltaRix.Helpers;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services.SubWindows;
using SoltaRix.ViewModels.SubWindows;
using SoltaRix.Views.SubWindows;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Command handlers of the registration notice. The notice only points the user to the
    /// registration: the IRIS edition opens its registration form (IRISRegisterWin), the GALVALIX
    /// edition its registration page. Nothing here accepts or makes a key.
    /// </summary>
    public class RegistrationViewModelService
    {
        /// <summary>
        /// Opens the registration page named by the notice's link (a setting, per edition); the
        /// parameter is the link.
        /// </summary>
        public static void HyperlinkClick(EventCommandParameter parameter)
        {
            OpenLink(parameter.Parameter as string);
        }

        /// <summary>
        /// Keeps the "don't remind me" choice of the notice's check box.
        /// </summary>
        public static void RegistCheck(EventCommandParameter parameter)
        {
            CheckBox checkBox = parameter.Sender as CheckBox;
            if (checkBox == null)
                return;
            LastSettingHelper.WriteValue("Key_Regist_NotRemind", checkBox.IsChecked == true);
        }

        /// <summary>
        /// Closes the notice and goes to the registration of the edition.
        /// </summary>
        public static void Register(object parameter)
        {
            Window window = parameter as Window;
            RegistrationViewModel registrationVm = GetViewModel(parameter);
            if (window != null)
                window.Close();

            if (VersionHelper.GetVersionMode() == VersionEnum.IRIS)
            {
                IRISRegisterWin registerWin = new IRISRegisterWin()
                {
                    Owner = ViewModelLocator.MainViewInstance
                };
                IocContainer.Resolve<ISubWindowShowDialog>().ShowDialog(registerWin);
            }
            else if (registrationVm != null)
            {
                OpenLink(registrationVm.UrlLinkText);
            }
        }

        /// <summary>
        /// Closes the notice.
        /// </summary>
        public static void WinClose(object parameter)
        {
            Window window = parameter as Window;
            if (window != null)
                window.Close();
        }

        private static RegistrationViewModel GetViewModel(object parameter)
        {
            FrameworkElement element = parameter as FrameworkElement;
            return element == null ? null : element.DataContext as RegistrationViewModel;
        }

        private static void OpenLink(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;
            try
            {
                Process.Start(url);
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }
    }
}
