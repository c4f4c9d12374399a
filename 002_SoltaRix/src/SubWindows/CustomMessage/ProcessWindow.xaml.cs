using System.Windows;

namespace SoltaRix.SubWindows.CustomMessage
{
    /// <summary>
    /// The progress window ProcessWindowFactory shows over a busy window.
    /// </summary>
    public partial class ProcessWindow : Window
    {
        /// <summary>
        /// The factory lays this window over ownerWindow and makes it the owner
        /// (RegionHelper.SetMaskWithWindow), so the constructor only loads the XAML.
        /// </summary>
        public ProcessWindow(Window ownerWindow)
        {
            InitializeComponent();
        }
    }
}
