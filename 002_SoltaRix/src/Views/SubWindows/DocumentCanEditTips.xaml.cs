/*
 * Tip window whose title, body text and check-control caption are passed to the constructor and
 * written straight into the named XAML controls. Both buttons close it, but only the OK handler
 * copies the check state into IsNotShowAgain. A caller reading the flag after the window closes
 * therefore gets false, unless OK was pressed with the box ticked.
 */
using SoltaRix.ViewModels.Services;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// DocumentCanEditTips.xaml 的交互逻辑
    /// </summary>
    public partial class DocumentCanEditTips : Window
    {
        public bool? IsNotShowAgain { get; set; }

        public DocumentCanEditTips(string title, string content, string showAgain)
        {
            InitializeComponent();
            // Starts at false rather than null, so closing through the other button still leaves a
            // definite answer.
            this.IsNotShowAgain = false;
            this.TipsTb.Text = title;
            this.ContentTb.Text = content;
            this.ShowAgainTb.Content = showAgain;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void OK_Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.Close();
            // A three-state check control can report null; that case is stored as false, so after
            // OK the flag is true or false, never null.
            bool? isChecked = ShowAgainTb.IsChecked;
            if (isChecked == null)
            {
                IsNotShowAgain = false;
            }
            else
            {
                IsNotShowAgain = isChecked;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left button anywhere on it; DragMove
            // needs the left button held down, which this event ensures.
            DragMove();
        }
    }
}
