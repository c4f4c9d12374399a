/*
 * Only loads the control's XAML layout in the constructor; there is no other code-behind logic.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// VideoNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoNavigationView : UserControl
    {
        public VideoNavigationView()
        {
            InitializeComponent();
        }
    }
}
