/*
 * Code-behind for the help window; its constructor only builds the controls declared in the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// HelpDialog.xaml 的交互逻辑
    /// </summary>
    public partial class HelpDialog : Window
    {
        public HelpDialog()
        {
            InitializeComponent();
        }
    }
}
