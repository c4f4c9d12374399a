using System;
using System.Windows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// A window the program sizes itself: it fills the screen when maximized and takes a share of
    /// the work area (the configured NormalScale, in tenths) when restored.
    /// </summary>
    public class CustomResizeWindow : Window
    {
        /// <summary>
        /// The smallest share of the work area the window may take.
        /// </summary>
        private const float MinScale = 0.5f;

        /// <summary>
        /// True while the main window fills the screen.
        /// </summary>
        public static bool IsMaximized { get; set; }

        /// <summary>
        /// Width (X) and height (Y) of scale times the work area; 0.8 gives four fifths of it.
        /// </summary>
        public static Point GetSize(float scale)
        {
            Rect workArea = SystemParameters.WorkArea;
            return new Point(workArea.Width * scale, workArea.Height * scale);
        }

        /// <summary>
        /// Sets the smallest size the window may be resized to.
        /// </summary>
        public void SetMinSize()
        {
            Point size = GetSize(MinScale);
            MinWidth = size.X;
            MinHeight = size.Y;
        }

        /// <summary>
        /// Gives the window its restored size and centres it in the work area.
        /// </summary>
        public void SetNoramlSize()
        {
            float scale = App.SoftwareModel != null && App.SoftwareModel.NormalScale > 0 ? App.SoftwareModel.NormalScale / 10f : 0.8f;
            Point size = GetSize(Math.Max(scale, MinScale));
            Rect workArea = SystemParameters.WorkArea;
            WindowState = WindowState.Normal;
            Width = size.X;
            Height = size.Y;
            Left = workArea.Left + (workArea.Width - size.X) / 2;
            Top = workArea.Top + (workArea.Height - size.Y) / 2;
        }
    }
}
