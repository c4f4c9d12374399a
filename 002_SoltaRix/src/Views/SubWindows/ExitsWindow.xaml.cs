/*
 * Window whose button ends the whole application at once by killing the current process, rather
 * than closing windows through normal shutdown.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// ExitsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ExitsWindow : Window
    {
        public ExitsWindow()
        {
            InitializeComponent();
        }
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            using (Process currentProc = Process.GetCurrentProcess())
            {
                currentProc.Kill();
            }
        }
    }
}
