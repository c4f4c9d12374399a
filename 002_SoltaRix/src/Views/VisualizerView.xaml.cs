/*
 * Code-behind for the visualizer view. It takes the visualizer view model from the shared locator
 * as data context, keeps the overlay popup following the items grid, and handles layout and
 * visibility events raised by the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Ink;

namespace SoltaRix.Views
{
    /// <summary>
    /// VisualizerView.xaml 的交互逻辑
    /// </summary>
    public partial class VisualizerView : UserControl
    {
        public VisualizerView()
        {   
            InitializeComponent();
            Helpers.PopupHelper.FollowTarget(OverlayPop, ItemsGrid);
            var vm = ViewModels.ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel;
            this.DataContext = vm;
        }

        private void SBD_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Expects the sender to be a canvas with explicit Width and Height whose first child
            // is a SubCameraContentControl, and pins that control to the bottom-right corner. For
            // example, an 800x600 canvas and a 200x150 control give a top point of (600, 450).
            var b = sender as Canvas;
            var x = b.Children[0] as SoltaRix.Controls.SubCameraContentControl;
            x.TopPointX = b.Width - x.RealWidth;
            x.TopPointY = b.Height - x.RealHeight;
        }

        private void SHFolderGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            this.InnerSHFolderGrid.Visibility = Visibility.Visible;
        }

        private void FousGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On show, adds an auto-focus GIF sized to the parent grid and scaled to a quarter
            // about its centre, so a 400x300 parent shows it at about 100x75. On hide, clearing
            // the children stops repeated shows from stacking GIFs.
            Grid g = sender as Grid;
            if (g.Visibility == Visibility.Visible)
            {
                Grid pg = g.Parent as Grid;
                Controls.GifImage gif = new Controls.GifImage();
                gif.Source = Application.Current.Resources["AutoFocusGif"] as string;
                gif.Width = pg.ActualWidth;
                gif.Height = pg.ActualHeight;
                gif.Stretch = Stretch.Uniform;
                gif.RenderTransformOrigin = new Point(0.5, 0.5);
                gif.HorizontalAlignment = HorizontalAlignment.Center;
                gif.VerticalAlignment = VerticalAlignment.Center;
                gif.RenderTransform = new ScaleTransform() {  ScaleX =0.25,ScaleY =0.25};
                g.Children.Add(gif);
            }
            else if (g.Children.Count > 0)
                g.Children.Clear();
        }
    }
}
