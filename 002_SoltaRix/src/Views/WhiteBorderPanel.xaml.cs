/*
 * Its constructor only loads the control's layout from the XAML; the class adds no logic of its
 * own.
 */
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// WhiteBorderPanel.xaml 的交互逻辑
    /// </summary>
    public partial class WhiteBorderPanel : UserControl
    {
        public WhiteBorderPanel()
        {
            InitializeComponent();
        }
    }
}
