/*
 * Code-behind for the title bar; its only handler, for mouse double-clicks, has an empty body, so
 * here a double-click does nothing.
 */
using SoltaRix.EventHandlers;
using SoltaRix.EventHandlers.SubWindows;
using SoltaRix.Helpers;
using LanleVel.MVVM.Framework;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Application = System.Windows.Application;

namespace SoltaRix.Views
{
    /// <summary>
    /// TitleBarView.xaml 的交互逻辑
    /// </summary>
    public partial class TitleBarView : UserControl
    {
        public TitleBarView()
        {
            InitializeComponent();
        }

        private void Win_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        
        }
    }
}
