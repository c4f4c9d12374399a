using System.Windows;

namespace SoltaRix.Views.CompareWinodws
{
    /// <summary>
    /// Shows up to six captured pictures side by side. FolderViewModelService.Compare opens it and
    /// gives it its CompareWindowViewModel when the pictures are loaded.
    /// </summary>
    public partial class CompareWindow : Window
    {
        public CompareWindow()
        {
            InitializeComponent();
        }
    }
}
