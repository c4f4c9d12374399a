using System.Windows;

namespace SoltaRix.Services
{
    /// <summary>
    /// Places windows on the screen they are shown on, with more than one monitor too.
    /// </summary>
    public interface IScreen
    {
        void SetWindowToFullScreen(Window win);
        void MultiDragMoveWhenMaximized(Window win, Point position);
    }
}
