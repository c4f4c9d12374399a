/*
 * Code-behind for the OCR tool bar user control, whose layout is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRToolBarView.xaml 的交互逻辑
    /// </summary>
    public partial class OCRToolBarView : UserControl
    {
        public OCRToolBarView()
        {
            this.InitializeComponent();
        }
    }
}
