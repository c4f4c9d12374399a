/*
 * Code-behind for the registration dialog; its constructor only builds the controls declared in
 * the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// RegistrationDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RegistrationDialog : Window
    {
        public RegistrationDialog()
        {
            InitializeComponent();
        }
    }
}
