using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// VideoView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoView : UserControl
    {
        /// <summary>
        /// Layout and bindings are all in VideoView.xaml.
        /// </summary>
        public VideoView()
        {
            InitializeComponent();
        }
    }
}
