/*
 * Its constructor only loads the window's layout from the XAML; the class adds no logic.
 */
using System.Windows;

namespace SoltaRix.Views.Visualizer
{
    /// <summary>
    /// FucWindow.xaml 的交互逻辑
    /// </summary>
    public partial class FucWindow : Window
    {
        public FucWindow()
        {
            InitializeComponent();
        }
    }
}
