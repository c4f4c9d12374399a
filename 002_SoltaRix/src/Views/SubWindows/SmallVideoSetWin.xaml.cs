/*
 * Code-behind for a UserControl with no logic of its own; it only loads the layout defined in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using SoltaRix.Helpers;

namespace SoltaRix.Views.SubWindows
{
    /// <summary>
    /// SmallVideoSetWin.xaml 的交互逻辑
    /// </summary>
    public partial class SmallVideoSetWin : UserControl
    {
        public SmallVideoSetWin()
        {
            InitializeComponent();
        }
    }
}
