/*
 * Builds the preview window in one of two modes, chosen by the application's render mode. In SDL2
 * mode it holds only a grid sized to the window. Otherwise it registers itself as the locator's
 * main view, uses the common main view model as data context, hosts a FucView, and passes
 * mouse-up, drop and close events to the common main view model service with the window as
 * parameter. Both modes hand the window to the resolved title bar service once it has loaded.
 */
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.Services.Visualizer;
using LanleVel.MVVM.Framework;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace SoltaRix.Views.Visualizer
{
    /// <summary>
    /// VisualPreviewWin.xaml 的交互逻辑
    /// </summary>
    public partial class VisualPreviewWin : Window
    {
        public VisualPreviewWin()
        {
            InitializeComponent();
            this.Title = App.SoftwareModel.Soft_Name;
            this.Loaded += Window_Loaded;
            if (App.RenderMode == SoltaRix.Enums.SRenderMode.SDL2)
            {
                PreViewControl.SDL2Grid g = new PreViewControl.SDL2Grid();
                // Binding to the element named Win makes the grid follow the window's rendered
                // size.
                g.SetBinding(WidthProperty, new Binding("ActualWidth") { ElementName = "Win" });
                g.SetBinding(HeightProperty, new Binding("ActualHeight") { ElementName = "Win" });
                this.AddChild(g);
            }
            else
            {
                this.AllowDrop = true;
                ViewModelLocator.MainViewInstance = this;
                this.WindowState = WindowState.Maximized;
                this.Closed += VisualPreviewWin_Closed;
                this.Drop += VisualPreviewWin_Drop;
                this.MouseLeftButtonUp += VisualPreviewWin_MouseLeftButtonUp;
                this.DataContext = ViewModelLocator.GetInstance().CommonMainViewModel;
                FucView fv = new FucView();
                this.AddChild(fv);
                // This must be set before the window is shown, because WPF rejects changing it
                // afterwards.
                this.AllowsTransparency = true;
            }
        }

        private void VisualPreviewWin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CommoMainViewModelService.MouseLeftButtonUp(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void VisualPreviewWin_Drop(object sender, DragEventArgs e)
        {
            // Drops go to the service's DragEnter method.
            CommoMainViewModelService.DragEnter(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void VisualPreviewWin_Closed(object sender, EventArgs e)
        {
            CommoMainViewModelService.Close(new EventCommandParameter() { Parameter = this, EventArgs = e });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var p = IocContainer.Resolve<ITitleBarSvc>();
            p.MainWinLoad(this);
        }
    }
}
