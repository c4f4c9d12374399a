using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The sub camera picture laid over the main preview on a canvas: its top-left corner is kept
    /// at TopPointX, TopPointY, and RealWidth, RealHeight are its size on the canvas.
    /// </summary>
    public class SubCameraContentControl : ContentControl
    {
        #region property

        public double TopPointX
        {
            get { return Canvas.GetLeft(this); }
            set { Canvas.SetLeft(this, value); }
        }

        public double TopPointY
        {
            get { return Canvas.GetTop(this); }
            set { Canvas.SetTop(this, value); }
        }

        public double RealWidth
        {
            get { return ActualWidth; }
        }

        public double RealHeight
        {
            get { return ActualHeight; }
        }

        #endregion
    }
}
