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
            // Builds an empty grid from XAML, so the window shows nothing until content is added
            // elsewhere.
            this.InitializeComponent();
        }
    }
}
