/*
 * Code-behind for the registration window; its constructor only builds the controls declared in
 * the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// IRISRegisterWin.xaml 的交互逻辑
    /// </summary>
    public partial class IRISRegisterWin : Window
    {
        public IRISRegisterWin()
        {
            InitializeComponent();
        }
    }
}
