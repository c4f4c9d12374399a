/*
 * Code-behind for a user control that does nothing beyond loading its XAML markup in the
 * constructor.
 */
using System.Windows.Controls;
using SoltaRix.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// BookNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class BookNavigationView : UserControl
    {
        public BookNavigationView()
        {
            InitializeComponent();
        }
    }
}
