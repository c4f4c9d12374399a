using SoltaRix.Helpers;

namespace SoltaRix.Views
{
    /// <summary>
    /// MainView.xaml 的交互逻辑
    /// </summary>
    public partial class MainView : CustomResizeWindow
    {
        /// <summary>
        /// Layout and bindings are all in MainView.xaml; App sets the DataContext.
        /// </summary>
        public MainView()
        {
            InitializeComponent();
        }
    }
}
