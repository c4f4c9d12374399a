/*
 * Code-behind for this second registration dialog; its constructor only builds the controls
 * declared in the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// RegistrationDialogForGalvalix.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrationDialogForGalvalix : Window
    {
        public RegistrationDialogForGalvalix()
        {
            InitializeComponent();
        }
    }
}
