/*
 * Warning dialog window that gives its Confirm button keyboard focus once the window has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SoltaRix.Helpers;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// WaringDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WarningDialog : Window
    {
        public WarningDialog()
        {
            InitializeComponent();

            //启动控件焦点
            this.Loaded += WarningDialog_Loaded;
        }

        /// <summary>
        /// Focus is set here rather than in the constructor, since a control can't take focus
        /// before its window is loaded.
        /// </summary>
        private void WarningDialog_Loaded(object sender, RoutedEventArgs e)
        {
            //让用户来默认选择确认按键
            this.Confirm.Focus();
        }
    }
}
