/*
 * Dialog that builds its XAML controls and answers list events by showing a message box that names
 * the event: Selected, Unselected or SelectionChanged. Each box is modal, so it blocks the window
 * until the user dismisses it.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// PDFCreatingToolDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PDFCreatingToolDialog : Window
    {
        public PDFCreatingToolDialog()
        {
            InitializeComponent();
        }
        private void LV_Selected(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Selected");
        }
        private void LV_Unselected(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("UnSelected");
        }
        private void LV_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MessageBox.Show("SelectionChanged");
        }
    }
}
