/*
 * Code-behind for the TTSWaringWin window; it does nothing beyond loading the layout defined in
 * its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.ViewModels.SubWindows;
using LanleVel.MVVM.Framework;
using SoltaRix.Helpers;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// TTSWaringWin.xaml 的交互逻辑
    /// </summary>
    public partial class TTSWaringWin : Window
    {
        public TTSWaringWin()
        {
            InitializeComponent();
        }
    }
}
