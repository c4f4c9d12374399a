using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.ViewModels;
using System;
using System.Collections.Generic;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Moves crop points between the preview and the captured image.
    /// </summary>
    public static class PointHelper
    {
        /// <summary>
        /// Turns the crop rectangles and crop corners of a capture from preview pixels into pixels
        /// of its captured image (serviceModel.Src), which is usually larger: with a 1920 wide
        /// preview and a 3840 wide capture every coordinate is doubled.
        /// </summary>
        public static void CalPointPostion(List<MRectR> listRect, ServiceModel serviceModel)
        {
            if (serviceModel == null || serviceModel.Src == IntPtr.Zero)
                return;
            var resolution = ViewModelLocator.GetInstance().VideoManagerViewModel?.MainDeviceScene?.CurrentPreviewResolution;
            if (resolution == null || resolution.Width <= 0 || resolution.Height <= 0)
                return;
            var image = CmImageHelper.GetInfo(serviceModel.Src);
            float scaleX = image.Width / (float)resolution.Width;
            float scaleY = image.Height / (float)resolution.Height;
            if (Math.Abs(scaleX - 1) < 0.0001 && Math.Abs(scaleY - 1) < 0.0001)
                return;

            if (listRect != null)
            {
                for (int i = 0; i < listRect.Count; i++)
                {
                    MRectR rect = listRect[i];
                    // The sides are scaled along the rectangle's own axes, so a turned rectangle
                    // keeps its shape when both scales agree.
                    double radians = rect.m_fAngle * Math.PI / 180;
                    double cos = Math.Abs(Math.Cos(radians));
                    double sin = Math.Abs(Math.Sin(radians));
                    rect.m_fCenterX *= scaleX;
                    rect.m_fCenterY *= scaleY;
                    rect.m_fWidth *= (float)(scaleX * cos + scaleY * sin);
                    rect.m_fHeight *= (float)(scaleY * cos + scaleX * sin);
                    listRect[i] = rect;
                }
            }

            ServiceCroppingModel cropping = serviceModel.CroppingModel;
            if (cropping != null)
            {
                cropping.CroppingLeftTopPointX *= scaleX;
                cropping.CroppingLeftTopPointY *= scaleY;
                cropping.CroppingRightTopPointX *= scaleX;
                cropping.CroppingRightTopPointY *= scaleY;
                cropping.CroppingRightBottomPointX *= scaleX;
                cropping.CroppingRightBottomPointY *= scaleY;
                cropping.CroppingLeftBottomPointX *= scaleX;
                cropping.CroppingLeftBottomPointY *= scaleY;
            }
        }

        /// <summary>
        /// Gives the page the edge points found while its image was cropped, and keeps a copy of
        /// them so the user's edits can be undone.
        /// </summary>
        public static void CopyPointFromImageInfoModel(BasePageModel pageModel, ImageInfoModel imageInfo)
        {
            if (pageModel == null || imageInfo == null)
                return;
            pageModel.TopPoints.Clear();
            pageModel.TopPointsCopy.Clear();
            pageModel.BottomPoints.Clear();
            pageModel.BottomPointsCopy.Clear();
            foreach (var point in imageInfo.TopPointList)
            {
                pageModel.TopPoints.Add(point);
                pageModel.TopPointsCopy.Add(point);
            }
            foreach (var point in imageInfo.BottomPointList)
            {
                pageModel.BottomPoints.Add(point);
                pageModel.BottomPointsCopy.Add(point);
            }
        }
    }
}
