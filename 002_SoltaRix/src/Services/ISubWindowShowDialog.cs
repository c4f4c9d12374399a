using System.Windows;

namespace SoltaRix.Services
{
    /// <summary>
    /// Shows a sub window as a modal dialog over the main window.
    /// </summary>
    public interface ISubWindowShowDialog
    {
        bool? ShowDialog(Window window);
    }
}
