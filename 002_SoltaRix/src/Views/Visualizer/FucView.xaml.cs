/*
 * Its constructor only loads the control's layout from the XAML; the class adds no logic.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Visualizer
{
    /// <summary>
    /// FucView.xaml 的交互逻辑
    /// </summary>
    public partial class FucView : UserControl
    {
        public FucView()
        {
            InitializeComponent();
        }
    }
}
