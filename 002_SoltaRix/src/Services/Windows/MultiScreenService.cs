using System;
using System.Windows;
using System.Windows.Interop;
using Screen = System.Windows.Forms.Screen;

namespace SoltaRix.Services.Windows
{
    /// <summary>
    /// Maximises windows to the working area of their own monitor, in device-independent units.
    /// </summary>
    public class MultiScreenService : IScreen
    {
        #region IScreen
        /// <summary>
        /// Fills the working area (the screen without the task bar) of the monitor holding the window.
        /// </summary>
        public void SetWindowToFullScreen(Window win)
        {
            IntPtr handle = new WindowInteropHelper(win).Handle;
            Screen screen = handle != IntPtr.Zero ? Screen.FromHandle(handle) : Screen.PrimaryScreen;
            Point scale = GetDeviceScale(win);
            System.Drawing.Rectangle area = screen.WorkingArea;
            win.WindowState = WindowState.Normal;
            win.Left = area.Left / scale.X;
            win.Top = area.Top / scale.Y;
            win.Width = area.Width / scale.X;
            win.Height = area.Height / scale.Y;
        }

        /// <summary>
        /// Called after a maximised window got its normal size back at the start of a drag: moves
        /// it so the cursor keeps its place on the title bar. position is the cursor in the window.
        /// </summary>
        public void MultiDragMoveWhenMaximized(Window win, Point position)
        {
            // Left and Top are still those of the maximised window, so this is the cursor on screen.
            double cursorX = win.Left + position.X;
            double cursorY = win.Top + position.Y;
            Point scale = GetDeviceScale(win);
            Screen screen = Screen.FromPoint(new System.Drawing.Point((int)(cursorX * scale.X), (int)(cursorY * scale.Y)));
            double maxWidth = screen.WorkingArea.Width / scale.X;
            double ratio = maxWidth > 0 ? Math.Min(1, position.X / maxWidth) : 0.5;
            win.Left = cursorX - win.Width * ratio;
            win.Top = cursorY - position.Y;
        }
        #endregion

        #region Private
        /// <summary>
        /// Device pixels per device-independent unit of the window's monitor; 1 before it is shown.
        /// </summary>
        private static Point GetDeviceScale(Window win)
        {
            PresentationSource source = PresentationSource.FromVisual(win);
            if (source != null && source.CompositionTarget != null)
            {
                return new Point(source.CompositionTarget.TransformToDevice.M11, source.CompositionTarget.TransformToDevice.M22);
            }
            return new Point(1, 1);
        }
        #endregion
    }
}
