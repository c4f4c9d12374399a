/*
 * Runs the photo page's option menus and its capture pipeline as static helpers that act on a
 * PhotoNavigationViewModel. The Initailized* and InitializedTiming methods fill each option list
 * and select the entry saved under a "Photo_*" key, and WriteLastSetting writes the selections
 * back under the same keys. A shot goes through BeforeCapture, which creates folder items and
 * records their ids in folderView_ItemList by source path, then CaptureM, then AfterCapture, which
 * finds that record and queues it. The queue feeds one BackgroundWorker per view model, which
 * loads, processes and writes each crop while publishing folder events. The queues and the timing
 * view model are static, so they are shared by every caller.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.NavigationBar;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.Navigation;
using SoltaRix.EventHandlers.TempFile;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.Services.SubCamera;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using LanleVel.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace SoltaRix.ViewModels.Services.NavigationBar
{
    public class PhotoNavigationViewModelService
    {
        #region Common
        public static void InitailizedModel(PhotoNavigationViewModel photoVm)
        {
            photoVm.Navigation = NavigationEnum.Photo;
            photoVm.InitModel();

            photoVm.NavigationParameter.IsHaveSubCamera = SubCameraMode.HaveSubCameraPhoto;

            photoVm.ToolBarParameter.FullWindowVisibility = Visibility.Collapsed;
            photoVm.ToolBarParameter.AddMosaicVisibility = Visibility.Visible;
            // 图像处理线程
            photoVm.SingleImageProcessThread = new BackgroundWorker();
            // The handler is static and reads the static queues, so every photo view model's
            // worker drains the same shared lists.
            photoVm.SingleImageProcessThread.DoWork += new DoWorkEventHandler(SingleImageProcessThread_DoWork);
            // DoWork calls CancelAsync when it ends, and BackgroundWorker throws on CancelAsync
            // unless cancellation is supported, so this flag must stay true.
            photoVm.SingleImageProcessThread.WorkerSupportsCancellation = true;
            // Runs again when a capture was queued while the worker was finishing. The start is
            // checked under the queue's lock, as in SingleCapture, so the worker starts only once.
            photoVm.SingleImageProcessThread.RunWorkerCompleted += (s, args) =>
            {
                lock (singleProcessPathList)
                {
                    if (singleProcessPathList.Count > 0 && !photoVm.SingleImageProcessThread.IsBusy)
                    {
                        // IsImageProcess is raised before the worker starts, just as in
                        // SingleCapture, and DoWork clears it once the queue is empty.
                        photoVm.IsImageProcess = true;
                        photoVm.SingleImageProcessThread.RunWorkerAsync(photoVm);
                    }
                }
            };
        }
        #endregion


        #region Timing
        public static void InitializedTiming(PhotoNavigationViewModel photoVm)
        {
            // The menu entries come from the software model's photo timing collection, and the
            // saved "Photo_Timing" key then picks the selected entry from them.
            photoVm.TimingOptionModels = ContextMenuHelper.GetContextMenuCollection<TimingOptionModel, TimingEnum>(App.SoftwareModel.TimingOptionCollectionForPhoto);
            photoVm.NavigationParameter.Timing = NavigationHelper.GetTimmingOptionByKey(photoVm.TimingOptionModels, "Photo_Timing");

            // 拍照时显示倒计时，倒计时结束后需隐藏倒计时显示拍照按钮
            if (photoVm.NavigationParameter.Timing.TimingMode != TimingEnum.Manual)
            {
                photoVm.PhotoTimingVisibility = Visibility.Visible;
                photoVm.PhotoCaptureVisibility = Visibility.Collapsed;
            }
        }

        internal static void SelectedTimingChanged(EventCommandParameter obj)
        {
            // The mode is read from NavigationParameter.Timing, which already holds the new choice
            // when this handler runs, not from the event itself.
            PhotoNavigationViewModel photoVm = obj.Parameter as PhotoNavigationViewModel;

            // 手动定时时，定时按钮与拍照按钮相通
            // 其它定时时，定时按钮与拍照按钮相拆分
            if (photoVm.NavigationParameter.Timing.TimingMode == TimingEnum.Manual)
            {
                photoVm.PhotoTimingVisibility = Visibility.Collapsed;
                photoVm.PhotoCaptureVisibility = Visibility.Visible;
            }
            else
            {
                photoVm.PhotoTimingVisibility = Visibility.Visible;
                photoVm.PhotoCaptureVisibility = Visibility.Collapsed;
            }

            // 设置配置model
            if (!photoVm.IsHotKey)
            {
                // A hotkey change skips this publish, so the stored configuration changes only on
                // a change made in the menu. Here the view model is the sender, while the cropping
                // handler publishes with a null sender.
                EventAggregator<TimingChangedEventArg>.Instance.Publish(photoVm, new TimingChangedEventArg()
                {
                    Timing = photoVm.NavigationParameter.Timing.TimingMode
                });
            }
        }
        #endregion


        #region Cropping
        public static void InitailizedCropping(PhotoNavigationViewModel photoVm)
        {
            photoVm.CroppingOptionModels = ContextMenuHelper.GetContextMenuCollection<CroppingOptionModel, CroppingEnum>(App.SoftwareModel.CroppingCollectionForPhoto);

            // The option content adjusts the cropping options from the configuration before the
            // saved "Photo_Crop" entry is looked up, so the lookup runs on the adjusted
            // collection.
            IOptionContent content = IocContainer.Resolve<IOptionContent>();
            content.GetAutomaticDesktopCroppingByConfig(photoVm.CroppingOptionModels);
            photoVm.NavigationParameter.Cropping = NavigationHelper.GetCroppingOptionByKey(photoVm.CroppingOptionModels, "Photo_Crop");
        }

        public static void SelectedCroppingChanged(EventCommandParameter obj)
        {
            PhotoNavigationViewModel photoVm = obj.Parameter as PhotoNavigationViewModel;

            // 设置配置model
            if (!photoVm.IsHotKey)
            {
                EventAggregator<ManualCropingChangedEventArgs>.Instance.Publish(null, new ManualCropingChangedEventArgs()
                {
                    Cropping = photoVm.NavigationParameter.Cropping.CroppingMode
                });
            }
        }
        #endregion


        #region ImageSetting
        public static void InitailizedImageSetting(PhotoNavigationViewModel photoVm)
        {
            photoVm.ImageSettingOptionModels = ContextMenuHelper.GetContextMenuCollection<ImageSettingOptionModel, ImageSettingEnum>(App.SoftwareModel.ImageSettingCollectionForPhoto);
            photoVm.NavigationParameter.ImageSetting = NavigationHelper.GetImageSettingOptionByKey(photoVm.ImageSettingOptionModels, "Photo_Effect");
        }
        public static void SelectedImageSettingChanged(EventCommandParameter eventArg)
        {
            // A parameter that is not the photo view model is ignored. Unlike timing and cropping,
            // this change is published even when it came from a hotkey.
            PhotoNavigationViewModel photoVm = eventArg.Parameter as PhotoNavigationViewModel;

            if (photoVm == null)
                return;

            // 设置配置model
            EventAggregator<ImageSettingChangedEventArg>.Instance.Publish(photoVm, new ImageSettingChangedEventArg()
            {
                ImageSetting = photoVm.NavigationParameter.ImageSetting.ImageSettingMode
            });
        }
        #endregion


        #region OutputFormat
        public static void InitailizedOutputFormat(PhotoNavigationViewModel photoVm)
        {
            photoVm.OutputFormatOptionModels = ContextMenuHelper.GetContextMenuCollection<OutputFormatOptionModel, OutputFormatEnum>(App.SoftwareModel.OutputFormatCollectionForPhoto);
            photoVm.NavigationParameter.OutputFormat = NavigationHelper.GetOutputOptionByKey(photoVm.OutputFormatOptionModels, "Photo_Output");
        }
        public static void SelectedOutputFormatChanged(EventCommandParameter eventArg)
        {
            PhotoNavigationViewModel photoVm = eventArg.Parameter as PhotoNavigationViewModel;

            if (photoVm == null)
                return;

            // 设置配置model
            EventAggregator<OutputFormatChangedEventArg>.Instance.Publish(photoVm, new OutputFormatChangedEventArg()
            {
                OutputFormat = photoVm.NavigationParameter.OutputFormat.OutputFormatMode
            });
        }
        #endregion


        #region NameFormat
        public static void InitailizedNameFormat(PhotoNavigationViewModel photoVm)
        {
            // The name formats are fixed here as two entries, serial number and date-time, and are
            // not built from the software model. The saved "Photo_Names" value picks between them.
            photoVm.NameFormatOptionModels = new System.Collections.ObjectModel.ObservableCollection<NameFormatOptionModel>();
            photoVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.Number, DisplayKey = "Key_NamedBy_Serial" });
            photoVm.NameFormatOptionModels.Add(new NameFormatOptionModel() { NameFormatMode = NameFormatEnum.DateTime, DisplayKey = "Key_NamedBy_DateTime" });
            photoVm.NavigationParameter.NameFormat = NavigationHelper.GetNameFormatOptionByKey(photoVm.NameFormatOptionModels, "Photo_Names");
        }

        #endregion


        #region Prefix
        public static void InitailizedPrefix(PhotoNavigationViewModel photoVm)
        {
            photoVm.NavigationParameter.Prefix = LastSettingHelper.ReadValue<string>("Photo_Prefix");

            // A missing or empty saved prefix falls back to "IMG_". For example, a stored "" gives
            // "IMG_", while a stored "Scan" is kept as it is.
            if (string.IsNullOrEmpty(photoVm.NavigationParameter.Prefix))
                photoVm.NavigationParameter.Prefix = "IMG_";
        }
        #endregion


        #region Capture

        public static void Captrue(object eventArg)
        {
            PhotoNavigationViewModel photoVm = eventArg as PhotoNavigationViewModel;

            // Everything the action needs comes from the view model's own state. Only the last
            // argument is passed as null.
            photoVm.ExcuteAction(photoVm.Navigation,
                photoVm.NavigationParameter,
                photoVm.ToolBarParameter,
                null);
        }
        /// <summary>
        /// Enables the capture command only when the argument is the photo view model and all of
        /// these hold: a VideoManager exists, capture is globally allowed, the main scene shows
        /// video, the licence is valid, a device is selected and CaptureButtonIsEnable is true.
        /// CaptureM, AfterCapture and the worker toggle that last flag, so the command greys out
        /// while a shot is in progress.
        /// </summary>
        internal static bool CanCaptrue(object arg)
        {
            if (arg == null)
                return false;

            PhotoNavigationViewModel photoVm = arg as PhotoNavigationViewModel;

            if (photoVm == null)
                return false;

            bool isOpen = false;

            if (photoVm.VideoManager != null )
            {
                if ( MainViewModelService.IsCanCapture && photoVm.VideoManager.MainDeviceScene.IsVideoShow
                    && photoVm.VideoManager.IsLicense && photoVm.VideoManager.MainDeviceScene.CurrentDevice != null ) {
                    isOpen = true;
                }
            }

            return isOpen && photoVm.CaptureButtonIsEnable;
        }



        public static bool CanPhoto(EventCommandParameter arg)
        {
            // Always allows the command, whatever the argument.
            return true;
        }

        #endregion


        #region Timing

        internal static void PhotoStartTiming(object obj)
        {
            PhotoNavigationViewModel photoCaptrueVm = obj as PhotoNavigationViewModel;

            photoCaptrueVm.IsTiming = true;

            // Listeners learn that timed capture has begun before the start button swaps to stop.
            EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
            {
                IsBegin = photoCaptrueVm.IsTiming
            });

            photoCaptrueVm.PhotoStartTimingIsVisble = false;
            photoCaptrueVm.PhotoStopTimingIsVisble = true;

            // The callback below gets only the counter values, so the view model it works on must
            // be stored before the timer starts.
            timingVm = photoCaptrueVm;
            // Auto, TimingSeven and TimingFive each pass their own arguments to the timer. Any
            // other mode, Manual included, starts no timer, although IsTiming and the buttons have
            // already changed.
            switch (photoCaptrueVm.NavigationParameter.Timing.TimingMode)
            {
                case TimingEnum.Auto:
                    photoCaptrueVm.VideoManager.StartAutoCaptureTiming(0, 3, AutoCaptureCallBack);
                    break;
                case TimingEnum.TimingSeven:
                    photoCaptrueVm.VideoManager.StartAutoCaptureTiming(1, 7, AutoCaptureCallBack);
                    break;
                case TimingEnum.TimingFive:
                    photoCaptrueVm.VideoManager.StartAutoCaptureTiming(1, 5, AutoCaptureCallBack);
                    break;
            }
        }
        public static void AutoCaptureCallBack(int curValue, int totalValue)
        {
            // ITimingCapture is resolved on every tick and gets the counter values from the
            // VideoManager together with the stored timingVm.
            IocContainer.Resolve<ITimingCapture>().TimingCapture(curValue, totalValue, timingVm);
        }

        internal static bool CanStartTiming(object arg)
        {
            if (arg == null)
                return false;

            PhotoNavigationViewModel photoCaptrueVm = arg as PhotoNavigationViewModel;

            // Defers to the view model's own check. Only a null argument is rejected here.
            return photoCaptrueVm.CaptureButtonCanIsEnable();
        }

        internal static void PhotoStopTiming(object obj)
        {
            StopTiming(obj as PhotoNavigationViewModel);
        }

        public static void StopTiming(PhotoNavigationViewModel photoVm)
        {
            try
            {
                // The early return makes repeated stops harmless: only the first call while timing
                // does the work.
                if (!photoVm.IsTiming)
                    return;

                photoVm.IsTiming = false;

                // The device is taken from the locator's VideoManagerViewModel, not from
                // photoVm.VideoManager.
                DeviceOpManager.StopAutoCaptureTiming(ViewModelLocator.GetInstance().VideoManagerViewModel.MainDeviceScene.CurrentDevice);

                photoVm.PhotoStartTimingIsVisble = true;
                photoVm.PhotoStopTimingIsVisble = false;

                // IsTiming was cleared above, so this publishes IsBegin = false.
                EventAggregator<CaptureStatusChangedEventArg>.Instance.Publish(null, new CaptureStatusChangedEventArg()
                {
                    IsBegin = photoVm.IsTiming
                });

                // 当视频算法会话内存操作异常，导致停止定拍后会弹框
                EventAggregator<TempFileProcessValueChangedEventArg>.Instance.Publish(null, new TempFileProcessValueChangedEventArg()
                {
                    ProcessValue = 0
                });

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a throw partway through leaves the later
                // steps undone.
                LogHelper.LogError(ex);
            }
        }

        internal static bool CanStopTiming(object arg)
        {
            if (arg == null)
                return false;

            PhotoNavigationViewModel photoCaptrueVm = arg as PhotoNavigationViewModel;

            // Stopping is blocked while a capture is running, so a timed shot in progress can
            // finish.
            return !photoCaptrueVm.Capturing;
        }

        #endregion


        #region Write last setting

        public static void WriteLastSetting()
        {
            // The locator's instance is used, not a parameter, so this can run without a caller
            // holding the view model. It returns quietly when there is none.
            PhotoNavigationViewModel photoVm = ViewModelLocator.GetInstance().PhotoNavigationViewModel;

            if (photoVm == null)
                return;

            // These keys match the ones read by the Initailized* methods, so the next start
            // restores the same selections.
            LastSettingHelper.WriteValue("Photo_Crop", photoVm.NavigationParameter.Cropping.CroppingMode);
            LastSettingHelper.WriteValue("Photo_Effect", photoVm.NavigationParameter.ImageSetting.ImageSettingMode);
            LastSettingHelper.WriteValue("Photo_Output", photoVm.NavigationParameter.OutputFormat.OutputFormatMode);
            LastSettingHelper.WriteValue("Photo_Prefix", photoVm.NavigationParameter.Prefix);
            LastSettingHelper.WriteValue("Photo_Names", photoVm.NavigationParameter.NameFormat.NameFormatMode);
            LastSettingHelper.WriteValue("Photo_Timing", photoVm.NavigationParameter.Timing.TimingMode);
            LastSettingHelper.WriteValue("Photo_Path", photoVm.FolderParameter.CurrentFolderPath);

            // 写回去最后一次的设置
            photoVm.WriteWatermarkAndSubCamera("Photo_");
        }

        #endregion

        /// <summary>
        /// Maps a shot's source path to the folder item ids that BeforeCapture created.
        /// AfterCapture takes the entry out and hands it to the worker.
        /// </summary>
        private static Dictionary<string, List<string>> folderView_ItemList = new Dictionary<string, List<string>>();
        /// <summary>
        /// FIFO of source paths still waiting to be processed. It is also the lock for both queue
        /// collections.
        /// </summary>
        private static List<string> singleProcessPathList = new List<string>();
        /// <summary>
        /// Pairs each queued service model with its folder item ids. DoWork finds the model whose
        /// SrcPath matches the head of the path queue.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> singleProcessObjectList = new Dictionary<ServiceModel, List<string>>();
        private static BaseNavigationViewModel timingVm = null;// 定拍当前ViewModel

        /// <summary>
        /// 拍照前操作
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="photoVm"></param>
        /// <returns></returns>
        public static bool BeforeCapture(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            try
            {
                List<string> fpList = new List<string>();
                // UpdateServiceModel may replace the model through ref. If it fails, capture is
                // aborted before any folder item exists.
                if (!photoVm.UpdateServiceModel(ref serviceModel))
                    return false;

                // Cropping fills CroppingModel.ListRect, and each rectangle gets its own temp
                // destination and folder item.
                IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);

                if (serviceModel.IsImage)
                {
                    // 生成预览图路径
                    for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                    {
                        // For example, two crop rectangles give two temp paths in DstPathList and
                        // two ids in fpList. The returned id is not needed because it is already
                        // appended.
                        CreatePreviewModel(photoVm, serviceModel, ref fpList);
                    }
                    // 添加当前拍照的item
                    folderView_ItemList.Add(serviceModel.SrcPath, fpList);
                }
                else
                {
                    // Non-image output gets its final path up front, and one temp path per
                    // rectangle, but only a single folder item, marked as processing and pointing
                    // at that final path.
                    serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false);

                    for (int i = 0; i < serviceModel.CroppingModel.ListRect.Count; i++)
                    {
                        string sp = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);
                        serviceModel.DstPathList.Add(sp);
                    }

                    // 生成droup路径
                    string fp = Guid.NewGuid().ToString();

                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(fp)
                    {
                        IsImage = serviceModel.IsImage,
                        IsProcess = true,
                        ItemPath = serviceModel.DstPath,
                        ModelType = 1
                    });

                    fpList.Add(fp);

                    // 添加当前拍照的item
                    folderView_ItemList.Add(serviceModel.SrcPath, fpList);
                }

                if (photoVm.ToolBarParameter.IsOpenSubCamera)
                {
                    // The sub camera gets its own preparation only when it is switched on. The
                    // same check guards its capture and after-capture steps.
                    IocContainer.Resolve<ISubCameraCapture>().BeforeSingleCapture(serviceModel);
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 采集图像
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="photoVm"></param>
        /// <returns></returns>
        public static bool CaptureM(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            ApplicationHelper.Invoke(delegate
            {
                // Invoke blocks until the UI thread has disabled the button, so CanCaptrue already
                // returns false when the shot is taken.
                photoVm.CaptureButtonIsEnable = false;// 只拍1张
            });

            try
            {
                // The main device writes the frame to SrcPath. The sub camera shot to
                // SubCameraSrcPath follows it, and its outcome does not affect the return value.
                var ia = photoVm.VideoManager.CaptureM(serviceModel.SrcPath, photoVm.VideoManager.MainDeviceScene.CurrentDevice);

                if (photoVm.ToolBarParameter.IsOpenSubCamera)
                {
                    photoVm.VideoManager.SubCamCapture(serviceModel.SubCameraSrcPath);
                }

                return ia ? true : false;
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// 拍照完成后操作
        /// </summary>
        /// <param name="serviceModel"></param>
        /// <param name="photoVm"></param>
        public static void AfterCapture(ServiceModel serviceModel, PhotoNavigationViewModel photoVm)
        {
            ApplicationHelper.BeginInvoke(delegate
            {
                photoVm.CaptureButtonIsEnable = true;
                // BeginInvoke does not wait. InvalidateRequerySuggested makes WPF re-evaluate
                // CanExecute, so the re-enabled button shows at once.
                CommandManager.InvalidateRequerySuggested();
            });

            // A failed shot comes without a service model: there is nothing to process.
            if (serviceModel == null)
                return;

            var mat = serviceModel.Src;

            // When the path is missing, FirstOrDefault on the dictionary gives a default pair with
            // a null Key. A shot with no BeforeCapture record is therefore dropped here.
            var val = folderView_ItemList.FirstOrDefault(o => o.Key == serviceModel.SrcPath);
            if (string.IsNullOrEmpty(val.Key))
                return;

            // The ids are handed to the queue before the record is removed. After this the source
            // path exists only in the worker's queues.
            SingleCapture(photoVm, serviceModel, val.Value);

            folderView_ItemList.Remove(val.Key);

            if (photoVm.ToolBarParameter.IsOpenSubCamera)
            {
                IocContainer.Resolve<ISubCameraCapture>().AfterCapture(serviceModel);
            }
        }

        private static void SingleCapture(PhotoNavigationViewModel photoVm, ServiceModel serviceModel, List<string> fpList)
        {
            lock (singleProcessPathList)
            {
                singleProcessPathList.Add(serviceModel.SrcPath);
                // The path list gives the order and the object map gives the data. Both change
                // under the same lock so the worker sees them together.
                singleProcessObjectList.Add(serviceModel, fpList);

                // Only one worker run is started at a time; if it is already busy, the entry just
                // queued will be consumed by the running loop, or by the restart when it ends.
                if (!photoVm.SingleImageProcessThread.IsBusy)
                {
                    photoVm.IsImageProcess = true;

                    photoVm.SingleImageProcessThread.RunWorkerAsync(photoVm);
                }
            }
        }

        private static string CreatePreviewModel(PhotoNavigationViewModel photoVm, ServiceModel serviceModel, ref List<string> fpList)
        {
            // Creates one temp destination and one folder item per call. The item id is both
            // returned and appended to fpList.
            string sp = PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath);

            // 生成droup路径
            string fp = Guid.NewGuid().ToString();

            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(fp)
            {
                IsImage = serviceModel.IsImage,
                ModelType = 1

            });

            serviceModel.DstPathList.Add(sp);
            fpList.Add(fp);

            // For non-image models the new item is also pointed at the final DstPath at once.
            if (!serviceModel.IsImage)
            {
                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(fp)
                {
                    ItemPath = serviceModel.DstPath,
                });
            }

            return fp;
        }

        private static void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            PhotoNavigationViewModel photoVm = e.Argument as PhotoNavigationViewModel;

            // The loop runs until the path queue is empty, so entries added while it runs are
            // handled in this same run.
            while (singleProcessPathList.Count > 0)
            {
                KeyValuePair<ServiceModel, List<string>> val = new KeyValuePair<ServiceModel, List<string>>();
                lock (singleProcessPathList)
                {
                    // Matching on the queue head's SrcPath keeps processing in the order shots
                    // were queued.
                    val = singleProcessObjectList.First(x => x.Key.SrcPath == singleProcessPathList[0]);

                    if (singleProcessPathList.Count > 0)
                        singleProcessPathList.RemoveAt(0);
                }

                ServiceModel serviceModel = val.Key;
                List<string> fpList = val.Value;

                string firstFolderPath = fpList[0];
                ApplicationHelper.Invoke(delegate
                {
                    photoVm.CaptureButtonIsEnable = false;
                });

                try
                {
                    // The captured file is loaded from disk into Src, and the before-process step
                    // then uses the main scene's preview resolution.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);

                    IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel,
                        photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                        photoVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);

                    if (serviceModel.IsImage)
                    {
                        // Index i links crop i in DstList with folder item fpList[i]. For two
                        // crops, each item gets a begin event, is processed and written, and then
                        // gets update and end events.
                        for (int i = 0; i < serviceModel.DstList.Count; i++)
                        {
                            string folder = fpList[i];

                            // 更新状态
                            ApplicationHelper.Invoke(delegate
                            {
                                EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(folder));
                            });

                            IocContainer.Resolve<INavigationImageProcess>().NavigationImageProcess(serviceModel, i);

                            string newPath = PathHelper.GetFinalFilePath(serviceModel, false);

                            if (i == 0)
                                serviceModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(newPath);

                            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(
                                serviceModel.DstList[i], newPath,
                                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);

                            // Folder events are published through the UI thread because the folder
                            // view's items live there.
                            ApplicationHelper.Invoke(delegate
                            {
                                EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(folder)
                                {
                                    ItemPath = newPath,
                                });
                                EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(folder, true));
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    lock (singleProcessPathList)
                    {
                        // The model is removed from the map whether processing succeeded or threw,
                        // so a failed shot does not stay queued.
                        singleProcessObjectList.Remove(serviceModel);
                    }

                    // Saving, disposing the model and clearing memory run on a separate task, so
                    // the loop can move on to the next shot at once.
                    Task.Factory.StartNew(delegate
                    {
                        SaveImageHelper.AddSaveImage(serviceModel.SrcPath);
                        serviceModel.Dispose();
                        User32Helper.ClearMemory();

                    });

                    ApplicationHelper.Invoke(delegate
                    {
                        // The button comes back after each processed shot, and the command state
                        // is re-queried so it shows as enabled.
                        photoVm.CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                }
            }

            photoVm.IsImageProcess = false;
            // Once the queue is drained the run ends here. RunWorkerCompleted then restarts the
            // worker if a shot was queued meanwhile.
            photoVm.SingleImageProcessThread.CancelAsync();
        }
    }
}
