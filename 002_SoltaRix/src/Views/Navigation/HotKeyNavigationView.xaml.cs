/*
 * Code-behind for the hot-key navigation view; it only loads the layout defined in its XAML.
 */
using System.Windows.Controls;


namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// HotKeyNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class HotKeyNavigationView : UserControl
    {
        public HotKeyNavigationView()
        {
            InitializeComponent();
        }
    }
}
