using System.Windows.Controls;

namespace SoltaRix.Views.Navigation
{
    /// <summary>
    /// Interaction logic for BarcodeNavigationView.xaml
    /// </summary>
    public partial class BarcodeNavigationView : UserControl
    {
        /// <summary>
        /// This only loads the XAML and has no logic of its own.
        /// </summary>
        public BarcodeNavigationView()
        {
            InitializeComponent();
        }
    }
}
