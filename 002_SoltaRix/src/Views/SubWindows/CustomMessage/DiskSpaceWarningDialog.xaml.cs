using System.Windows;

namespace SoltaRix.Views.SubWindows.CustomMessage
{
    /// <summary>
    /// The disk-full window (DiskSpaceWarningViewModelService answers it); this class only loads
    /// the XAML.
    /// </summary>
    public partial class DiskSpaceWarningDialog : Window
    {
        public DiskSpaceWarningDialog()
        {
            InitializeComponent();
        }
    }
}
