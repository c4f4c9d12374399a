/*
 * Minimal code-behind: the user control is built entirely from its XAML markup in the constructor.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// PhotoNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class PhotoNavigationView : UserControl
    {
        public PhotoNavigationView()
        {
            InitializeComponent();
        }
    }
}
