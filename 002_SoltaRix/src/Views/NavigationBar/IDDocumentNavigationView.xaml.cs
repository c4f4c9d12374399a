/*
 * Code-behind that only builds the control's visual tree from XAML in the constructor.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.NavigationBar
{
    /// <summary>
    /// IDDocumentNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class IDDocumentNavigationView : UserControl
    {
        public IDDocumentNavigationView()
        {
            InitializeComponent();
        }
    }
}
