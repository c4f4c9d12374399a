using System.Windows;
using System.Windows.Interop;
using SoltaRix.Services.VisualizerNavigation;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Sizes the bar controls of the visualizer window once it is laid out.
    /// </summary>
    public class TitleBarSvc : ITitleBarSvc
    {
        /// <summary>
        /// Size the bar controls are designed for.
        /// </summary>
        private const int DesignWidth = 1920;
        private const int DesignHeight = 1080;

        /// <summary>
        /// Scales the shared control sizes to the window, then hands them to the visualizer's
        /// navigation (bottom buttons) and preview (left tool bar).
        /// </summary>
        public void MainWinLoad(Window win)
        {
            CtrSizeSvc.InitCtrSize(new WindowInteropHelper(win).Handle, DesignWidth, DesignHeight);
            VisualMainViewModel visualMainVm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel;
            visualMainVm.NavigationViewModel.InitCtrSize();
            visualMainVm.VisualizerViewModel.InitCtrSize();
        }
    }
}
