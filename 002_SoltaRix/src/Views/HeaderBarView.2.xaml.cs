using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// HeaderBarView.xaml 的交互逻辑
    /// </summary>
    public partial class HeaderBarView : UserControl
    {
        /// <summary>
        /// Layout and bindings are all in HeaderBarView.xaml.
        /// </summary>
        public HeaderBarView()
        {
            InitializeComponent();
        }
    }
}
