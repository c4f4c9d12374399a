/*
 * Passes the page picked in the selector control to the visitor option view model, which then
 * shows that page.
 */
using SoltaRix.Controls;
using SoltaRix.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// VisitorOptionView.xaml 的交互逻辑
    /// </summary>
    public partial class VisitorOptionView : UserControl
    {
        public VisitorOptionView()
        {
            InitializeComponent();
        }
        private void Selector_GetCurrentPage(object sender, RoutedEventArgs e)
        {
            var arg = e as Controls.CurrentPageArgs;
            var model = this.DataContext as VisitorOptionViewModel;
            // The page number from the event is stored first, because ShowByIndex reads it back
            // from the model.
            model.CurruntPage = arg.currentPageNum;
            model.ShowByIndex(model.CurruntPage);
            // Selection moves to the last RecogModels entry; with an empty list this sets -1.
            model.CurSelectedIndex = model.RecogModels.Count - 1;
        }
    }
}
