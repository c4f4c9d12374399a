using System.Windows;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Prepares the title and tool bars when the visualizer's main window has loaded.
    /// </summary>
    public interface ITitleBarSvc
    {
        void MainWinLoad(Window win);
    }
}
