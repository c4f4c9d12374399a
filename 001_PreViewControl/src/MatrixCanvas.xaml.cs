/*
 * Code-behind for a WPF user control whose constructor only loads the content declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace PreViewControl
{
    /// <summary>
    /// MatrixCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class MatrixCanvas : UserControl
    {
        public MatrixCanvas()
        {
            InitializeComponent();
        }
    }
}
