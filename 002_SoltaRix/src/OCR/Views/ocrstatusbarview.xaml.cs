/*
 * Code-behind for the OCR status bar user control, whose layout is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRStatusBarView.xaml 的交互逻辑
    /// </summary>
    public partial class OCRStatusBarView : UserControl
    {
        public OCRStatusBarView()
        {
            this.InitializeComponent();
        }
    }
}
