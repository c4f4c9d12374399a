using SoltaRix.EventHandlers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The frame of an area capture: the user drags a rectangle over the board, and on release
    /// the AreaCapture event carries it (AreaCaptureRoutEventArg.Rect, in the board's pixels).
    /// </summary>
    public class AreaCaptureBox : Canvas
    {
        #region Events

        public static readonly RoutedEvent AreaCaptureEvent = EventManager.RegisterRoutedEvent(
            "AreaCapture", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(AreaCaptureBox));

        /// <summary>
        /// Raised with AreaCaptureRoutEventArg when an area has been dragged.
        /// </summary>
        public event RoutedEventHandler AreaCapture
        {
            add { AddHandler(AreaCaptureEvent, value); }
            remove { RemoveHandler(AreaCaptureEvent, value); }
        }

        #endregion

        private readonly Rectangle frame = new Rectangle() { Stroke = Brushes.Red, StrokeThickness = 2 };
        private Point start;

        public AreaCaptureBox()
        {
            Background = Brushes.Transparent;
            Children.Add(frame);
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            start = e.GetPosition(this);
            SetFrame(start);
            CaptureMouse();
            e.Handled = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (IsMouseCaptured)
                SetFrame(e.GetPosition(this));
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!IsMouseCaptured)
                return;
            ReleaseMouseCapture();
            Rect area = new Rect(start, e.GetPosition(this));
            if (area.Width >= 1 && area.Height >= 1)
                RaiseEvent(new AreaCaptureRoutEventArg() { RoutedEvent = AreaCaptureEvent, Rect = new Int32Rect((int)area.X, (int)area.Y, (int)area.Width, (int)area.Height) });
        }

        /// <summary>
        /// Shows the frame from the press to point.
        /// </summary>
        private void SetFrame(Point point)
        {
            Rect area = new Rect(start, point);
            SetLeft(frame, area.X);
            SetTop(frame, area.Y);
            frame.Width = area.Width;
            frame.Height = area.Height;
        }
    }
}
