using System.Windows;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// The device check window. CheckToolsViewModelServices runs the checks and writes CheckButton
    /// and SNTextBlock; this class only loads the XAML.
    /// </summary>
    public partial class CheckToolsDialog : Window
    {
        public CheckToolsDialog()
        {
            InitializeComponent();
        }
    }
}
