/*
 * Code-behind for the about window; its constructor only builds the controls declared in the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// AboutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
        }
    }
}
