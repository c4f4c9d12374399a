/*
 * User control holding a browser element; after each navigation it passes that browser to
 * AdvertViewModelService.SetSilent with true.
 */
using SoltaRix.ViewModels.Services.NavigationBar;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// AdvertWin.xaml 的交互逻辑
    /// </summary>
    public partial class AdvertWin : UserControl
    {
        public AdvertWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Repeats the call on every navigation rather than only for the first page.
        /// </summary>
        private void Browser_Navigated(object sender, NavigationEventArgs e)
        {
            AdvertViewModelService.SetSilent(this.browser, true); // make it silent
        }
    }
}
