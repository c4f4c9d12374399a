/*
 * Takes the visualizer page's snapshots and records its window. A snapshot runs in three steps.
 * BeforeCapture sets temp paths, one per crop, and publishes a folder preview item whose key goes
 * into the static lastPreviewKeys. CaptureM either renders the board on the UI thread or captures
 * from a camera. AfterCapture queues the snapshot with its keys under a lock and starts the
 * worker. The worker loads each picture, processes or saves it, updates the folder and the
 * stop-motion count, and frees the snapshot on a separate task. For recording, StartVideoDesk
 * keeps the file path in the static recordingPath, and StopVideoDesk reads it back after stopping.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.SubWindows;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.FolderPanel;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.Helpers;
using SoltaRix.Helpers.CmImage;
using SoltaRix.Helpers.Export;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.Helpers.Record;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.VisualizerPanel;
using SoltaRix.Services;
using SoltaRix.Services.Navigation;
using SoltaRix.ViewModels.Services;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Visualizer;
using LanleVel.Log;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace SoltaRix.ViewModels.NavigationBar
{
    /// <summary>
    /// Static handlers of the visualizer page: snapshots of the selected camera (or of the drawing
    /// board with its annotations, or of an area of it) saved into the page folder or the
    /// time-lapse folder, and recordings of the visualizer window.
    /// </summary>
    public class VisualizerNavigationViewModelService
    {
        #region Fields

        /// <summary>
        /// Frames per second of a recording of the visualizer window.
        /// </summary>
        private const int RecordRate = 15;

        /// <summary>
        /// Folder preview keys made by the last BeforeCapture, taken by its AfterCapture.
        /// </summary>
        private static List<string> lastPreviewKeys = new List<string>();

        /// <summary>
        /// Snapshots waiting for the worker, in capture order, with their preview keys.
        /// </summary>
        private static List<ServiceModel> waitProcessList = new List<ServiceModel>();
        /// <summary>
        /// Keyed by the same ServiceModel instances as waitProcessList. Both are changed together
        /// under the lock on waitProcessList.
        /// </summary>
        private static Dictionary<ServiceModel, List<string>> waitProcessPreviews = new Dictionary<ServiceModel, List<string>>();

        /// <summary>
        /// The file the window recording goes to.
        /// </summary>
        private static string recordingPath = null;

        #endregion

        #region Capture

        /// <summary>
        /// Snapshots made by the visualizer view: the drawings over the camera's picture, or the
        /// board page shown.
        /// </summary>
        private static bool IsCanvasCapture(ServiceModel serviceModel)
        {
            // Three kinds of snapshot count as board captures: an area capture (AeraCapture), a
            // CropScreen capture, and any snapshot with IsCaptureWithAnnotation set.
            return serviceModel.captureType == CaptureType.AeraCapture || serviceModel.captureType == CaptureType.CropScreen || serviceModel.IsCaptureWithAnnotation;
        }

        /// <summary>
        /// Prepares a snapshot: temp paths per crop and, unless it is a time-lapse frame, a
        /// preview item in the folder view.
        /// </summary>
        public static bool BeforeCapture(ServiceModel serviceModel, VisualizerNavigationViewModel visualizerVm)
        {
            try
            {
                // UpdateServiceModel takes serviceModel by ref and may replace it. A false result
                // stops the capture before any preview item is published.
                if (!visualizerVm.UpdateServiceModel(ref serviceModel))
                    return false;
                // IsImage decides the whole path. Image output saves one final file per result,
                // while other output saves temp files that are exported into one file.
                serviceModel.IsImage = FileHelper.CheckIsImage(serviceModel);
                lastPreviewKeys = new List<string>();
                // Board captures keep their own crop rectangle. Only camera snapshots get the
                // cropping rectangles set here.
                if (!IsCanvasCapture(serviceModel))
                {
                    IocContainer.Resolve<IServiceModelFactory>().SetCroppingRect(serviceModel);
                }
                // At least one temp path is made. With no crop rectangles one path is added; with
                // three, three are added.
                int count = Math.Max(1, serviceModel.CroppingModel.ListRect.Count);
                for (int i = 0; i < count; i++)
                {
                    serviceModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(serviceModel.SrcPath));
                }
                // Non-image output gets its final file path now, so the preview item can point at
                // it while the export is still pending.
                if (!serviceModel.IsImage)
                {
                    serviceModel.DstPath = PathHelper.GetFinalFilePath(serviceModel, false);
                }
                // Hidden snapshots publish no preview item, so lastPreviewKeys stays empty and the
                // worker skips the folder updates.
                if (!serviceModel.IsHideInList)
                {
                    string key = PathHelper.GetItemKey();
                    lastPreviewKeys.Add(key);
                    // Image items start with no path. Non-image items start marked as processing,
                    // with the final file path.
                    EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, new FolderAddItemEventArg(key)
                    {
                        IsImage = serviceModel.IsImage,
                        IsProcess = !serviceModel.IsImage,
                        ItemPath = serviceModel.IsImage ? null : serviceModel.DstPath,
                        ModelType = 1
                    });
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
        /// Takes the snapshot: the view (or the chosen area of it) is rendered on the UI thread;
        /// otherwise the selected camera captures.
        /// </summary>
        public static bool CaptureM(ServiceModel serviceModel, VisualizerNavigationViewModel visualizerVm)
        {
            ApplicationHelper.Invoke(() =>
            {
                visualizerVm.CaptureButtonIsEnable = false;
            });
            // A board capture is rendered into SrcPath on the UI thread. Success is judged only by
            // whether that file exists afterwards.
            if (IsCanvasCapture(serviceModel))
            {
                ApplicationHelper.Invoke(() =>
                {
                    VisualizerViewModel visualizer = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel;
                    visualizer.CaptureCanvas(serviceModel.AreaCaptureRect, serviceModel.captureType == CaptureType.AeraCapture, serviceModel.SrcPath);
                });
                return File.Exists(serviceModel.SrcPath);
            }
            // The device selected in the device list is used when there is one; otherwise the main
            // device scene is used.
            BaseDevice device = (BaseDevice)DeviceListOps.Instance.CurSelectedDevice ?? visualizerVm.VideoManager.MainDeviceScene;
            return visualizerVm.VideoManager.CaptureM(serviceModel.SrcPath, device.CurrentDevice);
        }

        /// <summary>
        /// Queues the snapshot for the worker, or takes its preview item back when there is no
        /// picture. The capture button comes back in every case.
        /// </summary>
        public static void AfterCapture(ServiceModel serviceModel, VisualizerNavigationViewModel visualizerVm)
        {
            // Copied to a local at once, so the lambdas below use this snapshot's keys even if
            // another BeforeCapture replaces lastPreviewKeys.
            List<string> previewKeys = lastPreviewKeys;
            try
            {
                // No picture was taken, so the preview items BeforeCapture published are deleted
                // and nothing is queued.
                if (serviceModel == null)
                {
                    ApplicationHelper.Invoke(() =>
                    {
                        foreach (string key in previewKeys)
                        {
                            EventAggregator<FolderDeleteItemEventArg>.Instance.Publish(null, new FolderDeleteItemEventArg(key));
                        }
                    });
                    return;
                }
                ApplicationHelper.Invoke(() =>
                {
                    // This lock is shared with the worker, so the list and the dictionary change
                    // together.
                    lock (waitProcessList)
                    {
                        waitProcessList.Add(serviceModel);
                        waitProcessPreviews.Add(serviceModel, previewKeys);
                    }
                    if (!visualizerVm.ImageProcessThread.IsBusy)
                    {
                        visualizerVm.IsImageProcess = true;
                        visualizerVm.ImageProcessThread.RunWorkerAsync(visualizerVm);
                    }
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
            finally
            {
                // Runs in the finally block, so the button comes back after the early return and
                // after exceptions. InvalidateRequerySuggested makes WPF re-check the commands.
                ApplicationHelper.BeginInvoke(() =>
                {
                    visualizerVm.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
            }
        }

        /// <summary>
        /// Saves the queued snapshots under their final names (one image a crop, or one file of
        /// all crops); time-lapse frames go to the time-lapse list.
        /// </summary>
        public static void ImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            VisualizerNavigationViewModel visualizerVm = e.Argument as VisualizerNavigationViewModel;
            // Besides closing, WorkerCalcel also stops the loop. Snapshots still queued stay in
            // the lists until the worker runs again.
            while (!CommoMainViewModelService.SoftClosing && !visualizerVm.WorkerCalcel)
            {
                ServiceModel serviceModel;
                List<string> keys;
                // Only taking the snapshot is locked. Processing runs outside the lock, so
                // AfterCapture can queue new snapshots meanwhile.
                lock (waitProcessList)
                {
                    if (waitProcessList.Count == 0)
                        break;
                    serviceModel = waitProcessList[0];
                    waitProcessList.RemoveAt(0);
                    keys = waitProcessPreviews[serviceModel];
                    waitProcessPreviews.Remove(serviceModel);
                }
                List<string> savedPaths = new List<string>();
                try
                {
                    // BeforeCapture adds at most one key, so the first key is the snapshot's only
                    // preview item. Hidden snapshots have none.
                    string key = keys.FirstOrDefault();
                    if (key != null)
                    {
                        ApplicationHelper.Invoke(() =>
                        {
                            EventAggregator<FolderBeginItemProcessEventArg>.Instance.Publish(null, new FolderBeginItemProcessEventArg(key));
                        });
                    }

                    // The captured file is loaded into Src. Board captures use it directly, and
                    // the others pass it through the processing step.
                    serviceModel.Src = CmImageHelper.mcvLoadImage(serviceModel.SrcPath, 0, 0);
                    if (IsCanvasCapture(serviceModel))
                    {
                        // The board image is final already; only its format and name change.
                        serviceModel.DstList.Add(serviceModel.Src);
                    }
                    else
                    {
                        // Camera snapshots are processed against the main device's current preview
                        // resolution. The loop below saves whatever DstList holds afterwards.
                        IocContainer.Resolve<INavigationBeforeProcess>().BeforeProcess(serviceModel,
                            visualizerVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Width,
                            visualizerVm.VideoManager.MainDeviceScene.CurrentPreviewResolution.Height);
                    }

                    // Each result is saved. With image output and two results, two final files are
                    // written, each under a new name from GetFinalFilePath. Otherwise result i
                    // goes to temp path i, and results with no temp path left are skipped.
                    for (int i = 0; i < serviceModel.DstList.Count; i++)
                    {
                        if (serviceModel.IsImage)
                        {
                            string newPath = PathHelper.GetFinalFilePath(serviceModel, false);
                            IocContainer.Resolve<IImageOutputFormat>().ImageOutputFormatWithNewPath(
                                serviceModel.DstList[i], newPath,
                                serviceModel.OutputInfo.OutputFormat, serviceModel.xDPI, serviceModel.yDPI);
                            savedPaths.Add(newPath);
                        }
                        else if (i < serviceModel.DstPathList.Count)
                        {
                            ImageProcessHelper.SaveImage(serviceModel.DstPathList[i], serviceModel.DstList[i], serviceModel.xDPI, serviceModel.yDPI);
                        }
                    }
                    // Take keeps only the temp paths that received a result. For example, with
                    // three temp paths and two results, only the first two are exported into
                    // DstPath.
                    if (!serviceModel.IsImage)
                    {
                        // Without a progress window the export runs here, on the worker.
                        ExportApplictionHelper.Instance.Export(serviceModel.DstPathList.Take(serviceModel.DstList.Count).ToList(), serviceModel, false,
                            visualizerVm.VideoManager, ViewModelLocator.MainViewInstance, App.SoftwareModel.IsUseSingleOCR, false, false);
                        savedPaths.Add(serviceModel.DstPath);
                    }

                    ApplicationHelper.Invoke(() =>
                    {
                        // For stop-motion captures, each saved file is reported as a new frame
                        // with Type 0.
                        if (serviceModel.captureType == CaptureType.StopMotion)
                        {
                            foreach (string path in savedPaths)
                            {
                                EventAggregator<SMShotCountChangedEventArg>.Instance.Publish(null, new SMShotCountChangedEventArg() { Type = 0, ImgPath = path });
                            }
                        }
                        if (key != null)
                        {
                            // The preview item takes the first saved path and is ended as
                            // successful.
                            EventAggregator<FolderUpdateItemEventArg>.Instance.Publish(null, new FolderUpdateItemEventArg(key) { ItemPath = savedPaths.FirstOrDefault() });
                            EventAggregator<FolderEndItemProcessEventArg>.Instance.Publish(null, new FolderEndItemProcessEventArg(key, true));
                            // Further crops of the same snapshot are separate files of the folder.
                            foreach (string path in savedPaths.Skip(1))
                            {
                                FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                                addItem.InitalizationWhenExistFile(path, true);
                                EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
                finally
                {
                    // The snapshot is kept in a local for the cleanup task. Cleanup runs on a
                    // separate task after success or failure, so the worker moves on to the next
                    // snapshot at once.
                    ServiceModel done = serviceModel;
                    Task.Factory.StartNew(() =>
                    {
                        SaveImageHelper.AddSaveImage(done.SrcPath);
                        done.Dispose();
                        User32Helper.ClearMemory();
                    });
                }
            }
            // Runs once the loop ends. ImageProcessThread_Completed may then start the worker
            // again.
            ApplicationHelper.Invoke(() =>
            {
                visualizerVm.IsImageProcess = false;
                CommandManager.InvalidateRequerySuggested();
            });
        }

        /// <summary>
        /// Runs the worker again when a snapshot was queued while it was finishing.
        /// </summary>
        public static void ImageProcessThread_Completed(VisualizerNavigationViewModel visualizerVm)
        {
            // Restarts only when snapshots are still waiting, the software is not closing,
            // WorkerCalcel is off and the worker is idle. RunWorkerAsync would throw on a busy
            // worker.
            if (waitProcessList.Count > 0 && !CommoMainViewModelService.SoftClosing && !visualizerVm.WorkerCalcel && !visualizerVm.ImageProcessThread.IsBusy)
            {
                visualizerVm.IsImageProcess = true;
                visualizerVm.ImageProcessThread.RunWorkerAsync(visualizerVm);
            }
        }

        #endregion

        #region Record

        /// <summary>
        /// Records the visualizer window (the picture with its drawings) into the page folder,
        /// named with the video prefix and naming.
        /// </summary>
        public static void StartVideoDesk(VisualizerNavigationViewModel visualizerVm, NavigationEnum navigation, VisualizerParameterModel visualizerParameter)
        {
            // A second start during a recording does nothing.
            if (visualizerVm.IsRecording)
                return;
            try
            {
                string folder = visualizerVm.FolderParameter.CurrentFolderPath;
                // The page folder is created if it is missing, so the recorder always has a place
                // to write.
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                // MP4 is used when no video format has been chosen.
                OutputFormatEnum outputFormat = visualizerParameter.OutputFormatForVideo == null ? OutputFormatEnum.MP4 : visualizerParameter.OutputFormatForVideo.OutputFormatMode;
                string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat, false);
                // The file name comes from the video prefix and the record naming, not from the
                // snapshot settings.
                string path = PathHelper.CreateFileFullPath(folder, visualizerParameter.PrefixForVideo, visualizerParameter.RecordNameFormat.NameFormatMode, outputFormat, extension, false);

                // The window's place on the screen, in device pixels.
                Window window = ViewModelLocator.MainViewInstance;
                // Sizes are scaled from WPF units to device pixels by the DPI factors. For
                // example, a window of 1000 by 700 at a scale of 1.5 gives 1500 by 1050.
                // PointToScreen already gives the top-left corner in screen pixels.
                Matrix toDevice = PresentationSource.FromVisual(window).CompositionTarget.TransformToDevice;
                Point topLeft = window.PointToScreen(new Point(0, 0));
                int width = (int)(window.ActualWidth * toDevice.M11);
                int height = (int)(window.ActualHeight * toDevice.M22);
                int left = (int)topLeft.X;
                int top = (int)topLeft.Y;

                // The recorder's result is not read: the file it starts is what counts.

                AudioDeviceModel audioDevice = visualizerVm.VideoManager.CurrentAudioDevice ?? new AudioDeviceModel(-1, string.Empty);
                // The area is passed as left, top, right and bottom, followed by the width and
                // height. When no audio device is set, a fallback AudioDeviceModel is passed.
                ViewModelLocator.GetInstance().IVideoManagerService.StartVideoDesk(path, audioDevice, RecordRate,
                    left, top, left + width, top + height, width, height, visualizerVm.IsOpenMicroForVideoDesk, null);
                LogHelper.LogInfo("visualizer record started: " + path);

                // The state is changed only after the recorder call returns without throwing. On
                // an exception the page stays in its not-recording state.
                recordingPath = path;
                visualizerVm.IsRecording = true;
                visualizerVm.IsCanStop = true;
                visualizerVm.StartVideoVisibility = Visibility.Collapsed;
                visualizerVm.StopVideoVisibility = Visibility.Visible;
                // The elapsed time starts at zero and is shown together with the recording light.
                visualizerVm.TimeSpan = TimeSpan.Zero;
                visualizerVm.StartedUI = Visibility.Visible;
                visualizerVm.LightTimer.Start();
                EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(visualizerVm, new VideoRecordStatusChangedEventArg()
                {
                    IsBegin = true,
                    VideoRecordingPath = path
                });
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// Stops the window recording and shows the file in the folder.
        /// </summary>
        public static void StopVideoDesk(VisualizerNavigationViewModel visualizerVm)
        {
            if (!visualizerVm.IsRecording)
                return;
            // The path is read before the background stop, so the continuation adds the file of
            // this recording.
            string path = recordingPath;
            visualizerVm.IsCanStop = false;
            visualizerVm.IsBeingSaved = true;
            visualizerVm.LightTimer.Stop();
            // Stopping runs off the UI thread. Errors are logged inside the task, so the
            // continuation always resets the page.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    ViewModelLocator.GetInstance().IVideoManagerService.StopVideoDesk();
                    LogHelper.LogInfo("visualizer record stopped: " + path);
                }
                catch (Exception ex)
                {
                    LogHelper.LogError(ex);
                }
            }).ContinueWith(t =>
            {
                ApplicationHelper.Invoke(() =>
                {
                    visualizerVm.IsRecording = false;
                    visualizerVm.IsBeingSaved = false;
                    visualizerVm.IsCanStop = true;
                    visualizerVm.StartVideoVisibility = Visibility.Visible;
                    visualizerVm.StopVideoVisibility = Visibility.Collapsed;
                    visualizerVm.StartedUI = Visibility.Hidden;
                    EventAggregator<VideoRecordStatusChangedEventArg>.Instance.Publish(visualizerVm, new VideoRecordStatusChangedEventArg()
                    {
                        IsBegin = false,
                        VideoRecordingPath = null
                    });
                    // The file is added to the folder only if the recorder actually left it on
                    // disk.
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                        addItem.InitalizationWhenExistFile(path, false);
                        EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
                    }
                    CommandManager.InvalidateRequerySuggested();
                });
            });
        }

        /// <summary>
        /// Makes a video of the stop-motion frames in folder, named and compressed as the
        /// stop-motion settings say; done gets its path, where no file is when the recorder refused.
        /// </summary>
        public static void ExportStopMotion(string folder, string prefix, NameFormatEnum nameFormat, OutputFormatEnum outputFormat, CompressionEnum compression, List<string> frames, int fps, Action<string> done)
        {
            string extension = IocContainer.Resolve<IFileExtension>().GetExtensionNameFromType(outputFormat, false);
            // The video's path is made from the stop-motion prefix, naming and format, in the
            // given folder.
            string path = PathHelper.CreateFileFullPath(folder, prefix, nameFormat, outputFormat, extension, false);
            // The encoder's rate factor (2..51, lower is better): less compression, better picture.
            int quality = compression == CompressionEnum.High ? 28 : compression == CompressionEnum.Low ? 18 : 23;
            LogHelper.LogInfo("Stop motion export " + frames.Count + " frames to " + path);
            // done receives the path when the export reports back.
            VRecordHelper.Instance.StartStopMotionExport(frames, fps, quality, path, () => done(path));
        }

        /// <summary>
        /// The recording light: each second the elapsed time grows and the light blinks.
        /// </summary>
        public static void ForLight(VisualizerNavigationViewModel visualizerVm)
        {
            // Each call adds one second and flips the light. Starting at zero with the light
            // visible, three calls give 00:00:03 with the light hidden.
            visualizerVm.TimeSpan = visualizerVm.TimeSpan.Add(TimeSpan.FromSeconds(1));
            visualizerVm.StartedUI = visualizerVm.StartedUI == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
        }

        #endregion

        #region Write last setting

        /// <summary>
        /// Saves the visualizer page's choices under the "Visualizer_" keys the page reads at start.
        /// </summary>
        public static void WriteLastSetting(VisualizerNavigationViewModel visualizerVm)
        {
            // Choices that can be unset are written only when set. The three prefixes are written
            // as they are, even if null.
            VisualizerParameterModel parameter = visualizerVm.VisualizerParameter;
            if (parameter.OutputFormat != null)
                LastSettingHelper.WriteValue("Visualizer_OutPut", parameter.OutputFormat.OutputFormatMode);
            if (parameter.OutputFormatForVideo != null)
                LastSettingHelper.WriteValue("Visualizer_OutputVideo", parameter.OutputFormatForVideo.OutputFormatMode);
            if (parameter.StopMotionOutputFormat != null)
                LastSettingHelper.WriteValue("Visualizer_StopMotion_Output", parameter.StopMotionOutputFormat.OutputFormatMode);
            if (parameter.CurSMCompression != null)
                LastSettingHelper.WriteValue("Visualizer_StopMotion_Quality", parameter.CurSMCompression.CompressionType);
            if (parameter.CurRecordCompresstionModel != null)
                LastSettingHelper.WriteValue("Visualizer_CompressionVideo", parameter.CurRecordCompresstionModel.CompressionType);
            if (parameter.NameFormat != null)
                LastSettingHelper.WriteValue("Visualizer_Names", parameter.NameFormat.NameFormatMode);
            if (parameter.RecordNameFormat != null)
                LastSettingHelper.WriteValue("Visualizer_RecordNames", parameter.RecordNameFormat.NameFormatMode);
            if (parameter.NameFormatForSM != null)
                LastSettingHelper.WriteValue("Visualizer_StopMotion_NameFormat", parameter.NameFormatForSM.NameFormatMode);
            if (parameter.ImageSetting != null)
            {
                LastSettingHelper.WriteValue("Visualizer_Effect", parameter.ImageSetting.ImageSettingMode);
                // The same image setting is stored under two keys.
                LastSettingHelper.WriteValue("Visualizer_ImageSetting", parameter.ImageSetting.ImageSettingMode);
            }
            LastSettingHelper.WriteValue("Visualizer_Prefix", parameter.Prefix);
            LastSettingHelper.WriteValue("Visualizer_PrefixVideo", parameter.PrefixForVideo);
            LastSettingHelper.WriteValue("Visualizer_StopMotion_Prefix", parameter.PrefixForSM);

            ToolBarParameterModel toolBar = visualizerVm.ToolBarParameter;
            LastSettingHelper.WriteValue("Visualizer_SelectBtn", toolBar.DrawType);
            LastSettingHelper.WriteValue("Visualizer_LineWeight", toolBar.ThicknessValue);
            LastSettingHelper.WriteValue("Visualizer_LineColor", toolBar.ThickColor);
            LastSettingHelper.WriteValue("Visualizer_EraserWeight", toolBar.LastSettingEraserSize);
            LastSettingHelper.WriteValue("Visualizer_IsOpenMagnifier", toolBar.IsOpenMagnifier);
            // Max wins over Mid, and neither gives Mini. For example, Max and Mid both set gives
            // Max.
            ThreeStatusScaleEnum magnifierScale = toolBar.MaxMagnifierScale ? ThreeStatusScaleEnum.Max : (toolBar.MidMagnifierScale ? ThreeStatusScaleEnum.Mid : ThreeStatusScaleEnum.Mini);
            LastSettingHelper.WriteValue("Visualizer_MagnifierScale", magnifierScale);
            // The page folder is saved so it can be used again.
            LastSettingHelper.WriteValue("Visualizer_Path", visualizerVm.FolderParameter.CurrentFolderPath);
        }

        #endregion
    }
}
