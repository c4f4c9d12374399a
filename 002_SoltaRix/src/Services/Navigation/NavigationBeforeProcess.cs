/*
 * Prepares a capture for preview in three steps: it positions the cropping rectangles' points,
 * rotates the source for preview, then crops, and returns the cropped images.
 */
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using System.Collections.Generic;
using SoltaRix.Models.Services;

namespace SoltaRix.Services.Navigation
{
    public class NavigationBeforeProcess : INavigationBeforeProcess
    {
        public List<ImageInfoModel> BeforeProcess(ServiceModel serviceModel, double previewWidth, double previewHeight, bool isNeedConvertA5 = false)
        {
            PointHelper.CalPointPostion(serviceModel.CroppingModel.ListRect, serviceModel);
            ImageProcessHelper.Capture_Rotate4Prview(serviceModel);

            // The first display path is passed when one exists, otherwise null.
            List<ImageInfoModel> listDst = ImageProcessHelper.Cropping(serviceModel, serviceModel.CroppingModel, serviceModel.Src, serviceModel.IsManualCropping, serviceModel.IsPunchHoleRemoval, serviceModel.DisplayPathList.Count > 0 ? serviceModel.DisplayPathList[0] : null);

            return listDst;
        }
    }
}
