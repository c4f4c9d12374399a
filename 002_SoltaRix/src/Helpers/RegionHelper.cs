using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Places dialog windows over the window they belong to.
    /// </summary>
    public static class RegionHelper
    {
        /// <summary>
        /// Makes window a mask over ownerWindow: owned by it and covering the same area. Without
        /// an owner the window opens in the middle of the screen.
        /// </summary>
        public static void SetMaskWithWindow(Window ownerWindow, Window window)
        {
            if (window == null)
                return;
            if (ownerWindow == null || ownerWindow == window)
            {
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                return;
            }
            if (ownerWindow.IsLoaded)
                window.Owner = ownerWindow;
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            Rect bounds = ownerWindow.WindowState == WindowState.Maximized
                ? SystemParameters.WorkArea
                : new Rect(ownerWindow.Left, ownerWindow.Top, ownerWindow.ActualWidth, ownerWindow.ActualHeight);
            window.Left = bounds.Left;
            window.Top = bounds.Top;
            window.Width = bounds.Width;
            window.Height = bounds.Height;
        }
    }
}
