/*
 * Code-behind for the status bar; all layout and behavior come from its XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// StatusBarView.xaml 的交互逻辑
    /// </summary>
    public partial class StatusBarView : UserControl
    {
        public StatusBarView()
        {
            InitializeComponent();
        }
    }
}
