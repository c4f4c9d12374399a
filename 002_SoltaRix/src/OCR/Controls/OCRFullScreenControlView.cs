using System.Windows.Controls;

namespace SoltaRix.OCR.Controls
{
    /// <summary>
    /// The control layer over the full-screen OCR picture.
    /// </summary>
    public class OCRFullScreenControlView : UserControl
    {
    }
}
