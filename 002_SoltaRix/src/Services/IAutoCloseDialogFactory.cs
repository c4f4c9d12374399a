using System.Windows;

namespace SoltaRix.Services
{
    /// <summary>
    /// Creates the message windows that close by themselves.
    /// </summary>
    public interface IAutoCloseDialogFactory
    {
        Window CreateAutoCloseWindow(params string[] args);
    }
}
