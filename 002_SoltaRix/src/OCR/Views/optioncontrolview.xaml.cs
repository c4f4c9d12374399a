/*
 * Code-behind for the OCR option user control, whose content is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OptionControlView.xaml 的交互逻辑
    /// </summary>
    public partial class OptionControlView : UserControl
    {
        public OptionControlView()
        {
            this.InitializeComponent();
        }
    }
}
