using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// A tool-bar toggle of the OCR view.
    /// </summary>
    public class ToolBarCheckBox : CheckBox
    {
    }
}
