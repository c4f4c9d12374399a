using System.Windows;
using System.Windows.Controls;
using LanleVel.MVVM;
namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// OCRMainView.xaml 的交互逻辑
    /// </summary>
    public partial class OCRMainView : Window
    {
        public OCRMainView()
        {
            // Builds the window from XAML: tool bar, list, picture pane, options and status bar.
            this.InitializeComponent();
        }
    }
}
