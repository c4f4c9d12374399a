/*
 * Code-behind for the share image dialog window; it only loads the layout defined in its XAML.
 */
using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ShareImageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ShareImageDialog : Window
    {
        public ShareImageDialog()
        {
            InitializeComponent();
        }
    }
}
