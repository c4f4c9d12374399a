/*
 * Hosts the visual main view's layout defined in XAML; the constructor only loads that markup and
 * adds no behaviour.
 */
using SoltaRix.ViewModels.Services.Visualizer;
using LanleVel.Log;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// VisualMainView.xaml 的交互逻辑
    /// </summary>
    public partial class VisualMainView : UserControl
    {
        public VisualMainView()
        {
            InitializeComponent();
        }
    }
}
