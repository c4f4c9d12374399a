/*
 * Holds only the constructor, which builds the control's element tree from its XAML via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// DocumentNavigationView.xaml 的交互逻辑
    /// </summary>
    public partial class DocumentNavigationView : UserControl
    {
        public DocumentNavigationView()
        {
            InitializeComponent();
        }
    }
}
