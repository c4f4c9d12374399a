/*
 * A draggable tip window about Wi-Fi connection problems, with all of its texts taken from the
 * current language package. On load it picks the title from the bound FindedDeviceViewModel. The
 * reminder title is used when IsShowRemind is set. The error title is used otherwise, or when no
 * such view model is bound. Its button either calls the view model's WinShow or makes the owner
 * window visible again, and then closes this window.
 */
using System.Windows;
using System.Windows.Input;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// RemindTip.xaml 的交互逻辑
    /// </summary>
    public partial class RemindTipView : Window
    {
        public RemindTipView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A DataContext of any other type gives null here, which leads to the error title
            // below.
            var vm = DataContext as FindedDeviceViewModel;

            // 判断是否显示生成超链WiFi超时的提醒
            if (vm != null && vm.IsShowRemind)
            {
                RemindTipTitle.Text = LanguageHelper.CurrentPackage["Key_Reminding"];
            }
            else
            {
                RemindTipTitle.Text = LanguageHelper.CurrentPackage["Key_ErrorText"];
            }

            WIFIConnectionHelpTip1.Text = LanguageHelper.CurrentPackage["Key_WIFIConnectionHelpTip1"];
            WIFIConnectionHelpTip2.Text = LanguageHelper.CurrentPackage["Key_WIFIConnectionHelpTip2"];
            WIFIConnectionHelpTip3.Text = LanguageHelper.CurrentPackage["Key_WIFIConnectionHelpTip3"];

            //生成Wi-Fi错误提示
            Key_AutoWiFiErrorTip1.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorTip1"];
            Key_AutoWiFiErrorTip2.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorTip2"];
            Key_AutoWiFiErrorTip3.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorTip3"];
            //生成Wi-Fi错误步骤
            Key_AutoWiFiErrorStepTip1.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorStepTip1"];
            Key_AutoWiFiErrorStepTip2.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorStepTip2"];
            Key_AutoWiFiErrorStepTip3.Text = LanguageHelper.CurrentPackage["Key_AutoWiFiErrorStepTip3"];


            GotIt.Content = LanguageHelper.CurrentPackage["Key_Common_GotIt"];
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as FindedDeviceViewModel;

            // 判断是否显示生成超链WiFi超时的提醒
            if (!vm.IsShowRemind)
            {
                vm.WinShow();
            }
            else
            {
                // With no owner set, this branch makes nothing visible and only this window
                // closes.
                if (Owner != null)
                {
                    Owner.Visibility = Visibility.Visible;
                }
            }

            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by its body; DragMove needs the left mouse button to
            // be down, which this event ensures.
            this.DragMove();
        }
    }
}
