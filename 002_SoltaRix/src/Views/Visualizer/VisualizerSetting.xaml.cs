/*
 * Its constructor only loads the window's layout from the XAML; the class adds no logic of its
 * own.
 */
using System.Windows;

namespace SoltaRix.Views.Visualizer
{
    /// <summary>
    /// VisualizerSetting.xaml 的交互逻辑
    /// </summary>
    public partial class VisualizerSetting : Window
    {
        public VisualizerSetting()
        {
            InitializeComponent();
        }
    }
}
