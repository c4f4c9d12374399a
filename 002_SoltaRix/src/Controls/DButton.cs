using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The dialog button of the message windows.
    /// </summary>
    public class DButton : Button
    {
    }
}
