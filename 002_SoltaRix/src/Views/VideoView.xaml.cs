using PreViewControl;
using SoltaRix.Helpers;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoltaRix.Views
{
    /// <summary>
    /// VideoView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoView : UserControl
    {
        /// <summary>
        /// Key of the sub camera whose frames SubCameraPanel takes; -1 while none.
        /// </summary>
        private int subCameraKey = -1;

        /// <summary>
        /// Layout and bindings are in VideoView.xaml; the code hands the sub camera's pane to SDL
        /// and keeps the overlay over the picture.
        /// </summary>
        public VideoView()
        {
            InitializeComponent();
            PopupHelper.FollowTarget(OverlayPop, PictureArea);
            SubDevice subDevice = ViewModelLocator.GetInstance().VideoManagerViewModel.SubDevice;
            subDevice.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsVideoShow")
                    Dispatcher.BeginInvoke(new Action(() => ShowSubCamera(subDevice)));
            };
        }

        /// <summary>
        /// While the sub camera shows video its frames, sent to SDL under its key, are drawn in
        /// SubCameraPanel; when it stops the panel is let go.
        /// </summary>
        private void ShowSubCamera(SubDevice subDevice)
        {
            int key = subDevice.IsVideoShow ? subDevice.CurrentDevice.Key : -1;
            if (key == subCameraKey)
                return;
            if (subCameraKey >= 0)
                SDLRenderSvc.SDL2_RemoveViewByHandle(subCameraKey, SubCameraPanel.Handle);
            subCameraKey = key;
            if (subCameraKey >= 0)
                SDLRenderSvc.SDL2_AddViewByHandle(subCameraKey, SubCameraPanel.Handle);
        }
    }
}
