/*
 * Window hosting a browser control. After each completed navigation it passes the browser to
 * AdvertViewModelService.SetSilent with true, so that setting is applied again on every page load.
 */
using SoltaRix.ViewModels.Services.NavigationBar;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// FigTransWin.xaml 的交互逻辑
    /// </summary>
    public partial class FigTransWin : Window
    {
        public FigTransWin()
        {
            InitializeComponent();
        }

        private void Browser_Navigated(object sender, NavigationEventArgs e)
        {
            AdvertViewModelService.SetSilent(browser, true);
        }
    }
}
