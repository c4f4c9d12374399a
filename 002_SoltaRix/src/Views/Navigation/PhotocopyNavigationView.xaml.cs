/*
 * Code-behind for a user control whose constructor only instantiates the elements declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// PhotocopyNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class PhotocopyNavigationView : UserControl
    {
        public PhotocopyNavigationView()
        {
            InitializeComponent();
        }
    }
}
