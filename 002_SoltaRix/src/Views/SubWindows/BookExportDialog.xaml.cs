/*
 * Code-behind for the book export window; its constructor only builds the controls declared in the
 * XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// BookExportDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BookExportDialog : Window
    {
        public BookExportDialog()
        {
            InitializeComponent();
        }
    }
}
