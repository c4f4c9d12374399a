using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// A tool-bar button of the OCR view.
    /// </summary>
    public class ToolBarButton : Button
    {
    }
}
