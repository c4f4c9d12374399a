// Stand-in for the maker's transform control (LanleVel.Controls.Transforms.Controllers): shows its
// content and lets the user zoom it with the mouse wheel (around the pointer) and move it by
// dragging with the left button.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LanleVel.Controls.Transforms.Controllers
{
    public class TransformController : ContentControl
    {
        #region Fields

        private readonly MatrixTransform transform = new MatrixTransform();
        private Point lastPoint;

        #endregion

        public TransformController()
        {
            ClipToBounds = true;
            // A transparent background makes the whole area take the mouse, not only the content.
            Background = Brushes.Transparent;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (oldContent is UIElement oldElement)
                oldElement.RenderTransform = Transform.Identity;
            if (newContent is UIElement newElement)
                newElement.RenderTransform = transform;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            base.OnMouseWheel(e);
            double factor = e.Delta > 0 ? 1.1 : 1 / 1.1;
            Point center = e.GetPosition(this);
            Matrix matrix = transform.Matrix;
            matrix.ScaleAt(factor, factor, center.X, center.Y);
            transform.Matrix = matrix;
            e.Handled = true;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            lastPoint = e.GetPosition(this);
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsMouseCaptured)
                return;
            Point point = e.GetPosition(this);
            Matrix matrix = transform.Matrix;
            matrix.Translate(point.X - lastPoint.X, point.Y - lastPoint.Y);
            transform.Matrix = matrix;
            lastPoint = point;
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }
    }
}
