using LanleVel.Log;
using LanleVel.MVVM.Framework;
using PreViewControl;
using SDL2;
using SoltaRix.Enums;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Helpers;
using SoltaRix.Models;
using SoltaRix.ViewModels.VideoManager;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Handlers of the video area: the zoom and turn of the main camera's pane, the cropping
    /// shown over the picture and a picture imported in its place.
    /// </summary>
    public static class VideoViewModelService
    {
        /// <summary>
        /// Shows the cropping of a page over the picture and hands it to the camera: a custom
        /// cropping shows the free frame to drag and leaves the camera uncropped, every other one
        /// is cropped by the camera.
        /// </summary>
        public static void CroppingChanged(CroppingEnum cropping, VideoViewModel videoVm)
        {
            videoVm.VideoParameter.HiddenAll();
            switch (cropping)
            {
                case CroppingEnum.Custom:
                case CroppingEnum.SelfDefined:
                    videoVm.VideoParameter.ManualFreeVisibility = Visibility.Visible;
                    // A page without a frame yet gets one inside the picture to drag.
                    if (videoVm.VideoParameter.CroppingRightBottomPointX == 0)
                        videoVm.VideoParameter.InitilizationMagazineCroppingRectSize(videoVm.VideoManagerViewModel);
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                default:
                    videoVm.VideoManagerViewModel.SetCroppingStyle(cropping);
                    break;
            }
            LogHelper.LogInfo("Video cropping changed:" + cropping);
        }

        /// <summary>
        /// Moves the corner of the custom cropping frame the user drags (LeftTop, RightTop,
        /// RightBottom or LeftBottom) with the mouse, in preview pixels.
        /// </summary>
        public static void CroppingCornerDragged(EventCommandParameter parameter, VideoViewModel videoVm)
        {
            DragDeltaEventArgs e = (DragDeltaEventArgs)parameter.EventArgs;
            VideoParameterModel frame = videoVm.VideoParameter;
            switch (parameter.Parameter as string)
            {
                case "LeftTop":
                    frame.CroppingLeftTopPointX += e.HorizontalChange;
                    frame.CroppingLeftTopPointY += e.VerticalChange;
                    break;
                case "RightTop":
                    frame.CroppingRightTopPointX += e.HorizontalChange;
                    frame.CroppingRightTopPointY += e.VerticalChange;
                    break;
                case "RightBottom":
                    frame.CroppingRightBottomPointX += e.HorizontalChange;
                    frame.CroppingRightBottomPointY += e.VerticalChange;
                    break;
                case "LeftBottom":
                    frame.CroppingLeftBottomPointX += e.HorizontalChange;
                    frame.CroppingLeftBottomPointY += e.VerticalChange;
                    break;
            }
        }

        /// <summary>
        /// Zooms the main camera's pane to the view's scale (0 fits the picture to the pane) and
        /// tells the status bar the scale the pane took. Nothing while the camera has no pane.
        /// </summary>
        public static void ScaleChanged(VideoViewModel videoVm)
        {
            int key = videoVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.Key;
            double current = SDLRenderSvc.SDL2_GetCurrentScaleByKey(key);
            if (double.IsNaN(current))
                return;
            if (videoVm.Scale > 0)
                SDLRenderSvc.SDL2_Zoom(key, videoVm.Scale / current);
            else
                SDLRenderSvc.SDL2_ResetLocaltionByKey(key);
            EventAggregator<VideoViewScaleChangedEventArgs>.Instance.Publish(videoVm, new VideoViewScaleChangedEventArgs { Scale = SDLRenderSvc.SDL2_GetCurrentScaleByKey(key) });
        }

        /// <summary>
        /// Turns the main camera's pane clockwise by the view's turn.
        /// </summary>
        public static void RotateChanged(VideoViewModel videoVm)
        {
            SDLRenderSvc.SDL2_Rotate(videoVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.Key, (int)videoVm.Rotate, SDL.SDL_RendererFlip.SDL_FLIP_NONE);
        }

        /// <summary>
        /// Shows a picture file in the video area instead of the camera (the translator's picture
        /// mode); other files are left out.
        /// </summary>
        public static void ImportFile(string path)
        {
            if (!File.Exists(path) || !FileTypeHelper.CheckImage(path))
            {
                LogHelper.LogInfo("Import skipped, not a picture:" + path);
                return;
            }
            VideoViewModel videoVm = ViewModelLocator.GetInstance().VideoViewModel;
            videoVm.Scale = 0;
            videoVm.Rotate = 0;
            videoVm.VideoParameter.ImagePath = path;
            videoVm.VideoParameter.IsAddImageTipVisible = false;
            videoVm.VideoParameter.IsMainHiTestVisible = true;
        }
    }
}
