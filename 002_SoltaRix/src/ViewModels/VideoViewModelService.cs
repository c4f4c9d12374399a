using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.ViewModels.VideoManager;
using System.IO;
using System.Windows;

namespace SoltaRix.ViewModels
{
    /// <summary>
    /// Handlers of the video area: the cropping shown over the picture and a picture imported
    /// in its place.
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
                    videoVm.VideoManagerViewModel.SetCroppingStyle(CroppingEnum.None);
                    break;
                default:
                    videoVm.VideoManagerViewModel.SetCroppingStyle(cropping);
                    break;
            }
            LogHelper.LogInfo("Video cropping changed:" + cropping);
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
