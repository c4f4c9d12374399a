/*
 * Turns a left-button drag into a stream of small offsets. Pressing records the start point and
 * captures the mouse. Each move while the button is held reports the distance since the previous
 * move. Releasing ends the drag. Listeners of RectMouseMoveSize therefore receive step-by-step
 * offsets, not the total since the press.
 */
using SoltaRix.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The overview of the magnified preview: dragging on it moves the shown part of the preview.
    /// </summary>
    public class AerialUc : UserControl
    {
        #region member

        private Point lastPosition;
        private bool isDragging;

        #endregion

        #region event

        /// <summary>
        /// The user dragged the overview by the offset in the model.
        /// </summary>
        public event Action<AerialViewActionModel, object> RectMouseMoveSize;

        #endregion

        #region method

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            lastPosition = e.GetPosition(this);
            // A drag starts only if the capture succeeds. The capture keeps move and up events
            // coming after the cursor leaves the control.
            isDragging = CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!isDragging || e.LeftButton != MouseButtonState.Pressed)
                return;
            Point position = e.GetPosition(this);
            AerialViewActionModel model = new AerialViewActionModel()
            {
                OffsetX = position.X - lastPosition.X,
                OffsetY = position.Y - lastPosition.Y
            };
            // Moving the reference point makes each offset relative to the last move: from x 8,
            // moves to 10, 14 and 20 report 2, 4 and 6.
            lastPosition = position;
            RectMouseMoveSize?.Invoke(model, this);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            isDragging = false;
            ReleaseMouseCapture();
        }

        #endregion
    }
}
