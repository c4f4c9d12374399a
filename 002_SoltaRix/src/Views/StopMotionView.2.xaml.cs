using SoltaRix.Helpers;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// StopMotionView.xaml 的交互逻辑
    /// </summary>
    public partial class StopMotionView : UserControl
    {
        /// <summary>
        /// Layout and bindings are all in StopMotionView.xaml.
        /// </summary>
        public StopMotionView()
        {
            InitializeComponent();
        }
    }
}
