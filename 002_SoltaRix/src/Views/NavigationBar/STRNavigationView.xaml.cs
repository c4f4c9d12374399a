/*
 * The constructor loads the XAML markup; the class adds no fields, handlers or other behavior.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// STRNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class STRNavigationView : UserControl
    {
        public STRNavigationView()
        {
            InitializeComponent();
        }

    }
}
