/*
 * Code-behind for the full-screen OCR window; its content is declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM;
namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRFullScreenWindow.xaml 的交互逻辑
    /// </summary>
    public partial class OCRFullScreenWindow : Window
    {
        public OCRFullScreenWindow()
        {
            // Loads the controls defined in the XAML.
            this.InitializeComponent();
        }
    }
}
