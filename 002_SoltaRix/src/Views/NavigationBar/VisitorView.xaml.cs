/*
 * A plain code-behind: the constructor loads the XAML and nothing else.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// VisitorView.xaml 的交互逻辑
    /// </summary>
    public partial class VisitorView : UserControl
    {
        public VisitorView()
        {
            InitializeComponent();
        }
    }
}
