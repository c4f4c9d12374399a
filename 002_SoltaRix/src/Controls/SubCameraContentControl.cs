using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Controls
{
    /// <summary>
    /// The sub camera picture laid over the main preview on a canvas: its top-left corner is kept
    /// at TopPointX, TopPointY, and RealWidth, RealHeight are its size on the canvas.
    /// </summary>
    public class SubCameraContentControl : ContentControl
    {
        #region dependency property

        public static readonly DependencyProperty TopPointXProperty = DependencyProperty.Register(
            "TopPointX", typeof(double), typeof(SubCameraContentControl), new PropertyMetadata(0d, OnTopPointChanged));

        public static readonly DependencyProperty TopPointYProperty = DependencyProperty.Register(
            "TopPointY", typeof(double), typeof(SubCameraContentControl), new PropertyMetadata(0d, OnTopPointChanged));

        public static readonly DependencyProperty RealWidthProperty = DependencyProperty.Register(
            "RealWidth", typeof(double), typeof(SubCameraContentControl), new PropertyMetadata(0d));

        public static readonly DependencyProperty RealHeightProperty = DependencyProperty.Register(
            "RealHeight", typeof(double), typeof(SubCameraContentControl), new PropertyMetadata(0d));

        #endregion

        #region property

        public double TopPointX
        {
            get { return (double)GetValue(TopPointXProperty); }
            set { SetValue(TopPointXProperty, value); }
        }

        public double TopPointY
        {
            get { return (double)GetValue(TopPointYProperty); }
            set { SetValue(TopPointYProperty, value); }
        }

        public double RealWidth
        {
            get { return (double)GetValue(RealWidthProperty); }
            set { SetValue(RealWidthProperty, value); }
        }

        public double RealHeight
        {
            get { return (double)GetValue(RealHeightProperty); }
            set { SetValue(RealHeightProperty, value); }
        }

        #endregion

        #region method

        private static void OnTopPointChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SubCameraContentControl control = (SubCameraContentControl)d;
            Canvas.SetLeft(control, control.TopPointX);
            Canvas.SetTop(control, control.TopPointY);
        }

        #endregion
    }
}
