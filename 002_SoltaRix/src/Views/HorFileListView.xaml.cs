/*
 * Code-behind for the horizontal file list; all layout and behavior come from its XAML.
 */
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// HorFileListView.xaml 的交互逻辑
    /// </summary>
    public partial class HorFileListView : UserControl
    {
        public HorFileListView()
        {
            InitializeComponent();
        }
    }
}
