/*
 * Code-behind for the watermark settings dialog window; its fields and layout are declared in
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.OCR.Views
{
    /// <summary>
    /// Interaction logic for OCRWatermarkSettingsDialog.xaml
    /// </summary>
    public partial class OCRWatermarkSettingsDialog : Window
    {
        public OCRWatermarkSettingsDialog()
        {
            this.InitializeComponent();
        }
    }
}
