/*
 * Drives secondary-camera captures and reports their results to the folder and temp-file lists
 * through event aggregator messages. A capture needs a Before method first, then Capture, then
 * AfterCapture. BeforeSingleCapture and BeforeSingleCaptureWhenOutputExcelJPG set SubCameraSrcPath
 * and store a new folder item key. BeforeMultiCapture creates a multi-page item instead.
 * AfterCapture watermarks the saved file and completes the item. The key and the multi-page model
 * are static, so all instances share them and only the latest Before call is remembered.
 */
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Models.Services;
using SoltaRix.Models.TempFile;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;

namespace SoltaRix.Services.SubCamera
{
    /// <summary>
    /// 副摄像头拍照类
    /// </summary>
    public class SubCameraCapture : ISubCameraCapture
    {
        /// <summary>
        /// Key of the folder item from the latest single-capture preparation; AfterCapture updates
        /// and finishes that item.
        /// </summary>
        private static string folderItemKey;
        /// <summary>
        /// Set by BeforeMultiCapture and filled in by AfterCapture in multi-page mode; while it is
        /// null, the resulting error is caught and logged there.
        /// </summary>
        private static MultiPageModel multiPage;

        /// <summary>
        /// 执行Capture命令
        /// </summary>
        public void Capture(string path)
        {
            VideoManagerViewModel model = ViewModelLocator.GetInstance().VideoManagerViewModel;
            model.SubCamCapture(path);
        }

        /// <summary>
        /// 写命令执行之前
        /// </summary>
        /// <param name="serviceModel"></param>
        public void BeforeSingleCapture(ServiceModel serviceModel)
        {
            // Image output writes straight to the final path and gets a new folder item. Other
            // outputs use a temp path, except Excel_JPG, which is left to
            // BeforeSingleCaptureWhenOutputExcelJPG.
            if (serviceModel.IsImage)
            {
                serviceModel.SubCameraSrcPath = PathHelper.GetFinalFilePath(serviceModel, false, false);

                //每次Capture写入一个新的Item
                folderItemKey = PathHelper.GetItemKey();
                // In montage mode the key is still made but no folder item is published.
                if (!ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage)
                {
                    //添加一个Item
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderItemKey) { IsProcess = false, IsImage = true });
                }
            }
            else
            {
                if (serviceModel.OutputInfo.OutputFormat != OutputFormatEnum.Excel_JPG)
                {
                    serviceModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                }
            }
        }

        //添加一个公共方法
        public void BeforeSingleCaptureWhenOutputExcelJPG(ServiceModel serviceModel)
        {
            // Like the image branch above, but it publishes the folder item even in montage mode.
            serviceModel.SubCameraSrcPath = PathHelper.GetFinalFilePath(serviceModel, false, false);

            //每次Capture写入一个新的Item
            folderItemKey = PathHelper.GetItemKey();
            //添加一个Item
            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(folderItemKey) { IsProcess = false, IsImage = true });
        }

        /// <summary>
        /// 在执行连拍命令之前       
        /// </summary>
        /// <param name="serviceModel"></param>
        public void BeforeMultiCapture(ServiceModel serviceModel)
        {
            multiPage = MultiPageFactory.CreateMultiPageWithExport();
            // ModelType 2 replaces the factory's 1 for secondary-camera multi-page items.
            multiPage.FileInfo.ModelType = 2;
            serviceModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);

            // In montage mode the item is built but not published to the temp-file list.
            if (!ViewModelLocator.GetInstance().SmallVideoSetViewModel.IsMontage)
            {
                //添加一个Item
                EventAggregator<TempFileCollectionChangedEventArgs>.Instance.Publish(this, new TempFileCollectionChangedEventArgs() { FileModel = multiPage });
            }
        }

        /// <summary>
        /// 执行Capture命令之后
        /// </summary>
        /// <param name="serviceModel"></param>
        public void AfterCapture(ServiceModel serviceModel)
        {
            try
            {
                //处理水印
                if (serviceModel.WatermarkParameter.IsEnable)
                {
                    // The file is loaded, watermarked and overwritten at the same path, and both
                    // native images are released.
                    IntPtr image = ImageProcessHelper.LoadImage(serviceModel.SubCameraSrcPath);
                    IntPtr watermarkImage = ImageProcessHelper.WaterMark(image, serviceModel.WatermarkParameter);
                    ImageProcessHelper.ReleaseImage(image);
                    ImageProcessHelper.SaveImage(serviceModel.SubCameraSrcPath, watermarkImage, serviceModel.xDPI, serviceModel.yDPI, 100);
                    ImageProcessHelper.ReleaseImage(watermarkImage);
                }

                if (serviceModel.ScanModel == ScanEnum.Single)
                {
                    // Only image or Excel_JPG output updates and finishes the folder item; other
                    // single-page formats get no folder event here.
                    if (serviceModel.IsImage || serviceModel.OutputInfo.OutputFormat == OutputFormatEnum.Excel_JPG)
                    {
                        //更新最新的图片
                        EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folderItemKey) { ItemPath = serviceModel.SubCameraSrcPath });
                        //修改完成标志
                        EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(this, new FolderEndItemProcessEventArg(folderItemKey, true));
                    }
                }
                else //多页
                {
                    // Fills in the multi-page item made by BeforeMultiCapture and marks it
                    // complete.
                    multiPage.FileInfo.Path = serviceModel.SubCameraSrcPath;
                    multiPage.FileInfo.Name = PathHelper.GetFileNameByFullPath(serviceModel.SubCameraSrcPath); ;
                    multiPage.IsProcessComplate = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the caller gets no failure signal.
                LogHelper.LogError(ex);
            }
        }
    }
}
