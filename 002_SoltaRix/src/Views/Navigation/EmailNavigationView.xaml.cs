/*
 * Code-behind with no logic of its own; the constructor just loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// EmailNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class EmailNavigationView : UserControl
    {
        public EmailNavigationView()
        {
            InitializeComponent();
        }
    }
}
