/*
 * The constructor calls InitializeComponent to build the control from XAML; nothing else happens
 * here.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// IdCardNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class IdCardNavigationView : UserControl
    {
        public IdCardNavigationView()
        {
            InitializeComponent();
        }
    }
}
