/*
 * On Loaded, sets NumBox to the width PrefixTextBlock has left beyond PreFixBox.
 */
using System.Windows;
using System.Windows.Controls;


namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// TranslatorView.xaml 的交互逻辑
    /// </summary>
    public partial class TranslatorView : UserControl
    {
        public TranslatorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This runs after layout, so ActualWidth holds real values; for example, 200 minus 60
        /// gives 140, and the width is set once only.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            NumBox.Width = PrefixTextBlock.ActualWidth - PreFixBox.ActualWidth ;
        }
    }
}
