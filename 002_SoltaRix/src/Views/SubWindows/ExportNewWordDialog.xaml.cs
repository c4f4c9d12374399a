/*
 * Code-behind for the export dialog; its constructor only builds the controls declared in the XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ExportNewWordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportNewWordDialog : Window
    {
        public ExportNewWordDialog()
        {
            InitializeComponent();
        }
    }
}
