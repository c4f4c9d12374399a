using SoltaRix.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// A page of the drawing board: the pens draw ink, the shape tools draw their shape as the
    /// user drags, the text tool puts a text box where the user clicks, the eraser erases, select
    /// and move pick strokes and dropped pictures. The tool and its colour and width come from the
    /// visualizer through the bound properties.
    /// </summary>
    public class CustomInkCanvas : InkCanvas
    {
        #region dependency property

        public static readonly DependencyProperty DrawTypeProperty = DependencyProperty.Register(
            "DrawType", typeof(DrawTypeEnum), typeof(CustomInkCanvas), new PropertyMetadata(DrawTypeEnum.None, OnDrawParameterChanged));

        public static readonly DependencyProperty DrawColorProperty = DependencyProperty.Register(
            "DrawColor", typeof(SolidColorBrush), typeof(CustomInkCanvas), new PropertyMetadata(Brushes.Red, OnDrawParameterChanged));

        public static readonly DependencyProperty DrawWidthProperty = DependencyProperty.Register(
            "DrawWidth", typeof(double), typeof(CustomInkCanvas), new PropertyMetadata(3d, OnDrawParameterChanged));

        public static readonly DependencyProperty EraserWidthProperty = DependencyProperty.Register(
            "EraserWidth", typeof(double), typeof(CustomInkCanvas), new PropertyMetadata(20d, OnDrawParameterChanged));

        public static readonly DependencyProperty CurFontFamilyProperty = DependencyProperty.Register(
            "CurFontFamily", typeof(FontFamily), typeof(CustomInkCanvas), new PropertyMetadata(null));

        public static readonly DependencyProperty IsFontBoldProperty = DependencyProperty.Register(
            "IsFontBold", typeof(bool), typeof(CustomInkCanvas), new PropertyMetadata(false));

        public static readonly DependencyProperty IsFontItalicsProperty = DependencyProperty.Register(
            "IsFontItalics", typeof(bool), typeof(CustomInkCanvas), new PropertyMetadata(false));

        public static readonly DependencyProperty IsFontUnderLineProperty = DependencyProperty.Register(
            "IsFontUnderLine", typeof(bool), typeof(CustomInkCanvas), new PropertyMetadata(false));

        public static readonly DependencyProperty DrawCountProperty = DependencyProperty.Register(
            "DrawCount", typeof(int), typeof(CustomInkCanvas), new PropertyMetadata(0));

        /// <summary>
        /// Seconds a stroke of the disappearing pen stays on the page.
        /// </summary>
        public static readonly DependencyProperty DisappearTimeProperty = DependencyProperty.Register(
            "DisappearTime", typeof(int), typeof(CustomInkCanvas), new PropertyMetadata(3));

        #endregion

        #region property

        /// <summary>
        /// The drawing tool.
        /// </summary>
        public DrawTypeEnum DrawType
        {
            get { return (DrawTypeEnum)GetValue(DrawTypeProperty); }
            set { SetValue(DrawTypeProperty, value); }
        }

        public SolidColorBrush DrawColor
        {
            get { return (SolidColorBrush)GetValue(DrawColorProperty); }
            set { SetValue(DrawColorProperty, value); }
        }

        public double DrawWidth
        {
            get { return (double)GetValue(DrawWidthProperty); }
            set { SetValue(DrawWidthProperty, value); }
        }

        public double EraserWidth
        {
            get { return (double)GetValue(EraserWidthProperty); }
            set { SetValue(EraserWidthProperty, value); }
        }

        public FontFamily CurFontFamily
        {
            get { return (FontFamily)GetValue(CurFontFamilyProperty); }
            set { SetValue(CurFontFamilyProperty, value); }
        }

        public bool IsFontBold
        {
            get { return (bool)GetValue(IsFontBoldProperty); }
            set { SetValue(IsFontBoldProperty, value); }
        }

        public bool IsFontItalics
        {
            get { return (bool)GetValue(IsFontItalicsProperty); }
            set { SetValue(IsFontItalicsProperty, value); }
        }

        public bool IsFontUnderLine
        {
            get { return (bool)GetValue(IsFontUnderLineProperty); }
            set { SetValue(IsFontUnderLineProperty, value); }
        }

        public int DrawCount
        {
            get { return (int)GetValue(DrawCountProperty); }
            set { SetValue(DrawCountProperty, value); }
        }

        public int DisappearTime
        {
            get { return (int)GetValue(DisappearTimeProperty); }
            set { SetValue(DisappearTimeProperty, value); }
        }

        #endregion

        #region method

        /// <summary>
        /// Where the shape being dragged began, and its stroke once the drag has moved.
        /// </summary>
        private Point? shapeStart;
        private Stroke shapeStroke;

        public CustomInkCanvas()
        {
            Background = Brushes.Transparent;
            StrokeCollected += CustomInkCanvas_StrokeCollected;
        }

        private static void OnDrawParameterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CustomInkCanvas canvas = (CustomInkCanvas)d;
            canvas.SetDrawTypeParameter(canvas.DrawType);
        }

        /// <summary>
        /// Sets the page up for the tool: pens draw with the bound colour and width (the
        /// highlighter translucent), the eraser erases by point, select and move pick things;
        /// any other tool leaves the ink alone (the shape and text tools draw through the mouse
        /// handlers below).
        /// </summary>
        public void SetDrawTypeParameter(DrawTypeEnum drawType)
        {
            SolidColorBrush brush = DrawColor;
            double width = DrawWidth;
            switch (drawType)
            {
                case DrawTypeEnum.Pencil:
                case DrawTypeEnum.DisppearPen:
                case DrawTypeEnum.HighLighterPen:
                    DefaultDrawingAttributes = new DrawingAttributes()
                    {
                        Color = brush == null ? Colors.Red : brush.Color,
                        Width = width,
                        Height = width,
                        FitToCurve = true,
                        IsHighlighter = drawType == DrawTypeEnum.HighLighterPen
                    };
                    EditingMode = InkCanvasEditingMode.Ink;
                    break;
                case DrawTypeEnum.Eraser:
                    double eraserWidth = EraserWidth;
                    EraserShape = new RectangleStylusShape(eraserWidth, eraserWidth);
                    EditingMode = InkCanvasEditingMode.EraseByPoint;
                    break;
                case DrawTypeEnum.Select:
                case DrawTypeEnum.Move:
                    EditingMode = InkCanvasEditingMode.Select;
                    break;
                default:
                    EditingMode = InkCanvasEditingMode.None;
                    break;
            }
        }

        /// <summary>
        /// The shape tools start a shape at the press; the text tool puts a text box there in the
        /// bound font, size (DrawWidth) and colour.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Point point = e.GetPosition(this);
            if (GetShapePoints(DrawType, point, point) != null)
            {
                shapeStart = point;
                shapeStroke = null;
                CaptureMouse();
                e.Handled = true;
            }
            else if (DrawType == DrawTypeEnum.InputText)
            {
                SolidColorBrush brush = DrawColor;
                TextBox box = new TextBox()
                {
                    MinWidth = 20,
                    AcceptsReturn = true,
                    Background = Brushes.Transparent,
                    BorderThickness = new Thickness(0),
                    Foreground = brush ?? Brushes.Red,
                    FontSize = DrawWidth,
                    FontWeight = IsFontBold ? FontWeights.Bold : FontWeights.Normal,
                    FontStyle = IsFontItalics ? FontStyles.Italic : FontStyles.Normal,
                    TextDecorations = IsFontUnderLine ? TextDecorations.Underline : null
                };
                if (CurFontFamily != null)
                    box.FontFamily = CurFontFamily;
                box.Loaded += (s, args) => box.Focus();
                // A box left empty is taken away again.
                box.LostFocus += (s, args) => { if (box.Text.Length == 0) Children.Remove(box); };
                SetLeft(box, point.X);
                SetTop(box, point.Y);
                Children.Add(box);
                e.Handled = true;
            }
        }

        /// <summary>
        /// While a shape is dragged, its stroke follows the pointer.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (shapeStart == null)
                return;
            StylusPointCollection points = new StylusPointCollection(GetShapePoints(DrawType, shapeStart.Value, e.GetPosition(this)));
            if (shapeStroke == null)
            {
                SolidColorBrush brush = DrawColor;
                shapeStroke = new Stroke(points, new DrawingAttributes()
                {
                    Color = brush == null ? Colors.Red : brush.Color,
                    Width = DrawWidth,
                    Height = DrawWidth,
                    IgnorePressure = true
                });
                Strokes.Add(shapeStroke);
            }
            else
            {
                shapeStroke.StylusPoints = points;
            }
        }

        /// <summary>
        /// Releasing the pointer leaves the shape on the page.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (shapeStart == null)
                return;
            shapeStart = null;
            shapeStroke = null;
            ReleaseMouseCapture();
        }

        /// <summary>
        /// The outline of a shape tool's shape dragged from start to end, one point after another;
        /// null for the other tools.
        /// </summary>
        private static List<Point> GetShapePoints(DrawTypeEnum drawType, Point start, Point end)
        {
            Rect rect = new Rect(start, end);
            switch (drawType)
            {
                case DrawTypeEnum.StraightLine:
                    return new List<Point>() { start, end };
                case DrawTypeEnum.Arrow:
                    // The head's two sides, 15 long and 30 degrees off the line.
                    double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
                    double head = 15;
                    return new List<Point>() { start, end,
                        new Point(end.X - head * Math.Cos(angle - Math.PI / 6), end.Y - head * Math.Sin(angle - Math.PI / 6)), end,
                        new Point(end.X - head * Math.Cos(angle + Math.PI / 6), end.Y - head * Math.Sin(angle + Math.PI / 6)) };
                case DrawTypeEnum.Rectangle:
                    return new List<Point>() { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft, rect.TopLeft };
                case DrawTypeEnum.Triangle:
                    Point top = new Point(rect.Left + rect.Width / 2, rect.Top);
                    return new List<Point>() { top, rect.BottomRight, rect.BottomLeft, top };
                case DrawTypeEnum.Ellipse:
                    List<Point> ellipse = new List<Point>();
                    for (int i = 0; i <= 72; i++)
                    {
                        double a = i * Math.PI / 36;
                        ellipse.Add(new Point(rect.Left + rect.Width / 2 * (1 + Math.Cos(a)), rect.Top + rect.Height / 2 * (1 + Math.Sin(a))));
                    }
                    return ellipse;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Takes the selection away, so its lasso is no longer shown.
        /// </summary>
        public void HideLasso()
        {
            if (GetSelectedStrokes().Count > 0 || GetSelectedElements().Count > 0)
            {
                Select(new StrokeCollection());
            }
        }

        /// <summary>
        /// Puts a picture on the page at position: image shows it at width x height (the
        /// picture itself is sourceWidth x sourceHeight), turned by angle degrees.
        /// </summary>
        public void AddImage(ImageGrid image, BitmapImage source, double width, double height, double sourceWidth, double sourceHeight, Point position, double angle)
        {
            image.Width = width;
            image.Height = height;
            image.Children.Add(new Image()
            {
                Source = source,
                Stretch = width == sourceWidth && height == sourceHeight ? Stretch.None : Stretch.Uniform
            });
            image.RenderTransformOrigin = new Point(0.5, 0.5);
            image.RenderTransform = new RotateTransform(angle);
            SetLeft(image, position.X);
            SetTop(image, position.Y);
            Children.Add(image);
        }

        /// <summary>
        /// Selects the element, as if the user had picked it with the select tool.
        /// </summary>
        public void SetSelectElement(UIElement element)
        {
            EditingMode = InkCanvasEditingMode.Select;
            Select(new List<UIElement>() { element });
        }

        /// <summary>
        /// A stroke of the disappearing pen is taken off the page after DisappearTime seconds.
        /// </summary>
        private void CustomInkCanvas_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (DrawType != DrawTypeEnum.DisppearPen)
                return;
            Stroke stroke = e.Stroke;
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(DisappearTime) };
            timer.Tick += (s, args) =>
            {
                timer.Stop();
                if (Strokes.Contains(stroke))
                    Strokes.Remove(stroke);
            };
            timer.Start();
        }

        #endregion
    }
}
