/*
 * Post-processes one image, serviceModel.DstList[index], in place. It runs document enhancement,
 * then optional automatic rotation via OCR orientation detection, then the watermark, then a
 * resize to match the current video resolution. The rotate and resize steps release the old native
 * image before storing the replacement.
 */
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Services;
using SoltaRix.ViewModels;
using System.Runtime.InteropServices;
using LanleVel.MVVM.Framework;
using System.IO;

namespace SoltaRix.Services.Navigation
{
    public class NavigationImageProcessService : INavigationImageProcess
    {
        public void NavigationImageProcess(ServiceModel serviceModel, int index,int PictureClassType = 0)
        {
            // With a positive PictureClassType, the helper returns a new image that replaces the
            // slot; otherwise the overload works on serviceModel and the index directly.
            if(PictureClassType > 0)
            {
                var Res = ImageProcessHelper.Capture_DocImageProcess(serviceModel.DstList[index],serviceModel.IsEdgeRestore, serviceModel.ScanModel,PictureClassType);
                serviceModel.DstList[index] = Res;
            }
            else
            {
                ImageProcessHelper.Capture_DocImageProcess(serviceModel, index);
            }
    
            if(serviceModel.IsAutoRotate)
            {
                //旋转到正向                
                var tmpPath = PathHelper.GenerateTempFileName(".jpg");
                // Rotation round-trips through a temp JPEG. The orientation service writes back to
                // the same path, the result is reloaded into the slot, and the temp file is
                // deleted.
                ImageProcessHelper.SaveImage(tmpPath, serviceModel.DstList[index], serviceModel.xDPI, serviceModel.yDPI, 100);
                // The last argument is true only for an OCR output format, single-page scanning
                // and no watermark.
                IocContainer.Resolve<IOCROrientationService>().DetectOrientation(tmpPath, tmpPath, serviceModel.Language, (PathHelper.IsNeedOCRFormat(serviceModel.OutputInfo.OutputFormat) && serviceModel.ScanModel == ScanEnum.Single && !serviceModel.WatermarkParameter.IsEnable));
                var nmage = ImageProcessHelper.LoadImage(tmpPath);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = nmage;
                File.Delete(tmpPath);
            }
            
            ImageProcessHelper.Capture_WaterMark(serviceModel, index);
            
            //根据切边类型oriSrc要不并且需要和视频要一致
            MImage oriSrc = (MImage)Marshal.PtrToStructure(serviceModel.Src, typeof(MImage));
            var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            //Src可能呗替换
            if (serviceModel.CroppingModel.Cropping == CroppingEnum.Custom && serviceModel.VideoAngle % 180 == 0)
            {
                int width = videoManagerViewModel.GetCurrentResolutionWidth();
                int height = videoManagerViewModel.GetCurrentResolutionHeight();
                var resizePtr = CmImageHelper.mcvResize(serviceModel.DstList[index], width, height, 0, 1);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = resizePtr;
            }
            //比例不一致
            else if (oriSrc.Width != videoManagerViewModel.GetCurrentResolutionWidth() || 
                oriSrc.Height != videoManagerViewModel.GetCurrentResolutionHeight())
            {
                var scale = videoManagerViewModel.GetCurrentResolutionWidth() / (float)oriSrc.Width;
                var resizePtr = CmImageHelper.mcvResize(serviceModel.DstList[index], 0, 0, scale, 1);
                ImageProcessHelper.ReleaseImage(serviceModel.DstList[index]);
                serviceModel.DstList[index] = resizePtr;
            }
        }
    }
}
