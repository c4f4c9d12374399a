/*
 * Code-behind whose constructor only calls InitializeComponent to create the control from its
 * XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// VisualizerNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class VisualizerNavigationView : UserControl
    {
        public VisualizerNavigationView()
        {
            InitializeComponent();
        }
    }
}
