/*
 * Code-behind for the toolbar; all layout and behavior come from its XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// ToolBarView.xaml 的交互逻辑
    /// </summary>
    public partial class ToolBarView : UserControl
    {
        public ToolBarView()
        {
            InitializeComponent();
        }
    }
}
