/*
 * Static helpers behind the status bar fill and update the zoom drop-down, apply device, format
 * and resolution picks, and set the status bar's flags when navigation, folder, capture or
 * auto-fig events arrive. Handlers reach the StatusBarViewModel in one of two ways: through the
 * StatusBarView passed in an EventCommandParameter, or through ViewModelLocator. Both routes must
 * lead to the same instance for the two kinds of update to agree. Format and resolution picks are
 * copied onto CurrentMainDevice inside background tasks. Zoom picks go out through EventAggregator
 * as StatusBarScaleChangedEventArgs, and the live zoom comes back in through
 * ScaleRateChangedEvent, which rewrites the first list entry.
 */
using SoltaRix.EventHandlers.StatusBar;
using SoltaRix.Models;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Windows.Controls;
using System.Windows;
using SoltaRix.Enums;
using SoltaRix.EventHandlers;
using System.Linq;
using System.Threading.Tasks;
using SoltaRix.Views;
using LanleVel.Log;
using SoltaRix.Models.VideoManager;
using SoltaRix.Enums.VideoManager;
using SoltaRix.EventHandlers.Folder;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.Enums.NavigationBar;

namespace SoltaRix.ViewModels.Services
{
    /// <summary>
    /// Holds no state of its own; every member is static and works on view models passed in or
    /// resolved through ViewModelLocator.
    /// </summary>
    internal class StatusBarViewModelService
    {
        #region 缩放窗口

        /// <summary>
        /// 初始化自定义缩放
        /// </summary>
        /// <param name="statusBarViewModel"></param>
        public static void InitializedScale(StatusBarViewModel statusBarViewModel)
        {
            // The list is rebuilt from the preset options each time, so calling this again drops
            // any earlier slot 0 entry.
            statusBarViewModel.ScaleCollection = ScaleOptionModel.CreateCutOptionModels();

            // Slot 0 is a disabled entry with no scale mode that only shows the current zoom;
            // ScaleRateChangedEvent rewrites its text, and ScaleViewComboBoxSelected ignores a
            // pick of it.
            var scaleOptionModel = new ScaleOptionModel
            {
                ScaleMode = ScaleEnum.None,
                DisplayName = statusBarViewModel.Scale.ToString(),
                ItemIsEnable = false,
            };

            statusBarViewModel.ScaleCollection.Insert(0, scaleOptionModel);
            // The inserted readout entry becomes the initial selection rather than one of the
            // presets.
            statusBarViewModel.CurrentScale = statusBarViewModel.ScaleCollection.FirstOrDefault();
        }

        /// <summary>
        /// 响应缩放改变事件
        /// </summary>
        /// <param name="statusBarViewModel"></param>
        /// <param name="scale"></param>
        public static void ScaleRateChangedEvent(StatusBarViewModel statusBarViewModel, double scale)
        {
            // Values above 300 are replaced by 0 before display, so an input of 350 shows as 0%.
            if (scale > 300)
                scale = 0;

            // The readout slot exists only after InitializedScale has run; before that there is
            // nothing to update.
            if (statusBarViewModel.ScaleCollection.Count < 1)
                return;

            // The scale is a ratio: 1.25 becomes (int)125.0, shown as "125%", and 0.333 truncates
            // to "33%". ScaleIndex is then set to point at this readout entry.
            statusBarViewModel.ScaleCollection[0].DisplayName = $"{(int)(scale * 100)}%";
            statusBarViewModel.ScaleIndex = 0;
        }

        #endregion 缩放窗口

        #region 视频设备

        /// <summary>
        /// 视频设备分辨率选择
        /// </summary>
        /// <param name="parameter"></param>
        internal static void VisualizerResolutionChanged(EventCommandParameter parameter)
        {
            // The parameter carries the StatusBarView itself, and the view model comes from its
            // DataContext; any other DataContext type gives null and skips the work.
            var obj = parameter.Parameter as StatusBarView;
            var viewModel = obj.DataContext as StatusBarViewModel;

            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                   {
                     var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
             
                       if (videoManagerViewModel != null)
                       {
                           if (viewModel.VisualizerResolutionIndex >= 0)
                           { 
                           }
                            
                       }
                    });
            }

        }
        /// <summary>
        /// 视频设备分辨率选择
        /// </summary>
        /// <param name="parameter"></param>
        internal static void VideoResolutionChanged(EventCommandParameter parameter)
        {
            var obj = parameter.Parameter as StatusBarView;
            var viewModel = obj.DataContext as StatusBarViewModel;

            if (viewModel != null)
            {
                // The assignment runs off the calling thread, and VideoResolutionIndex is read
                // when the task runs, not when the event fired.
                Task.Factory.StartNew(() =>
                {
                    var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;

                    if (videoManagerViewModel != null)
                    {
                        // A negative index means nothing is picked and leaves the resolution as it
                        // is. Otherwise the index maps by position into VideoResolutionCollection,
                        // so the status bar list must follow that collection's order.
                        if (viewModel.VideoResolutionIndex >= 0)
                        {
                            viewModel.CurrentMainDevice.CurrentVideoResolution = viewModel.CurrentMainDevice.VideoResolutionCollection[viewModel.VideoResolutionIndex];
                        }

                    }
                });
            }
        }

        /// <summary>
        /// 视频设备格式变动
        /// </summary>
        /// <param name="parameter"></param>
        internal static void FormatChanged(EventCommandParameter parameter)
        {
            var obj = parameter.Parameter as StatusBarView;
            var viewModel = obj.DataContext as StatusBarViewModel;

            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;

                    if (videoManagerViewModel != null)
                    {
                        if (viewModel.FormatIndex >= 0)
                        {
                            
                                // FormatIndex picks from VideoFormatCollection by position; for
                                // example, index 2 assigns the third format to CurrentFormat.
                                viewModel.CurrentMainDevice.CurrentFormat = viewModel.CurrentMainDevice.VideoFormatCollection[viewModel.FormatIndex];
                            
                        }

                    }
                });
            }
        }



        /// <summary>
        /// 分辨率变动
        /// </summary>
        /// <param name="parameter"></param>
        internal static void ResolutionChanged(EventCommandParameter parameter)
        {
            var obj = parameter.Parameter as StatusBarView;
            var viewModel = obj.DataContext as StatusBarViewModel;

            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                    if (videoManagerViewModel != null)
                    {
                        if (viewModel.ResolutionIndex >= 0)
                        {
                            // ResolutionIndex picks from ResolutionCollection by position,
                            // following the same pattern as the format and video resolution
                            // handlers.
                            viewModel.CurrentMainDevice.CurrentResolution = viewModel.CurrentMainDevice.ResolutionCollection[viewModel.ResolutionIndex];
                            
                        }

                    }
                });
            }
        }

        /// <summary>
        /// 设置成设备切换器中当前选中的设备
        /// </summary>
        /// <param name="viewModel"></param>
        internal static void SetSelectedDevice(StatusBarViewModel viewModel)
        {
            // There is nothing to select when the device list is null or empty.
            if (viewModel.MainDeviceCollection == null || viewModel.MainDeviceCollection.Count <= 0)
                return;

            // Selection changes are ignored while the video manager is being updated or the device
            // list is being reset.
            if (DeviceOpManager.isUpdateVideoManager || DeviceListOps.Instance.IsResetDevice)
                return;

            if (viewModel != null)
            {
                Task.Factory.StartNew(() =>
                {
                    var videoManagerViewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
                    if (videoManagerViewModel != null)
                    {
                        if (viewModel.DeviceIndex >= 0)
                        {
                            // The device is matched by Key: the MainDeviceCollection entry at
                            // DeviceIndex is compared with each entry's CurrentDevice in
                            // DeviceListOps. If no key matches, FirstOrDefault yields null.
                            viewModel.CurrentMainDevice = DeviceListOps.Instance.DeviceList.Where(o => o.CurrentDevice.Key == viewModel.MainDeviceCollection[viewModel.DeviceIndex].Key).FirstOrDefault();
                            // The visualizer is told to select the frame for the matched device's
                            // key, and the unselected-video flag is then cleared.
                            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.VisualizerViewModel.SetSelectedFrame(viewModel.CurrentMainDevice.CurrentDevice.Key, viewModel.CurrentMainDevice);
                            viewModel.IsUnSelectVideo = false;
                        }

                    }
                });
            }

        }

        /// <summary>
        /// 设备选择
        /// </summary>
        /// <param name="parameter"></param>
        internal static void DeviceSelectionChanged(EventCommandParameter parameter)
        {
            
            var obj = parameter.Parameter as StatusBarView;
            var viewModel = obj.DataContext as StatusBarViewModel;

            var args = parameter.EventArgs as System.Windows.Controls.SelectionChangedEventArgs;

            // A pick that equals the scene's current device is a no-op. Otherwise, or when nothing
            // was added, SetSelectedDevice runs.
            if (args.AddedItems.Count > 0)
            {
                var currentDevice = viewModel.VideoManagerViewModel.MainDeviceScene.CurrentDevice;

                if (currentDevice != null)
                {
                    //如果当前选择的设备是当前用户设置选择的设备则退出
                    var selectedDeviceModel = args.AddedItems[0] as DeviceModel;
                    if (currentDevice.Equals(selectedDeviceModel))
                        return;
                }
            }

            SetSelectedDevice(viewModel);
        }

        /// <summary>
        /// 设置
        /// </summary>
        /// <param name="parameter"></param>
        internal static void VideoSetting(object parameter)
        {
            // The parameter is not used; the settings window is opened through the shared
            // VideoManagerViewModel.
            var viewModel = ViewModelLocator.GetInstance().VideoManagerViewModel;
            viewModel.ShowVideoSettingWnd();
        }

        #endregion 视频设备

        #region 缩放
        /// <summary>
        /// 缩放下拉列表选择更改事件
        /// </summary>
        public static void ScaleViewComboBoxSelected(EventCommandParameter parameter)
        {
            UserControl view = parameter.Parameter as UserControl;
            StatusBarViewModel viewModel = view.DataContext as StatusBarViewModel;
            string scaleText;
            double scale;
            // Picking the slot 0 readout publishes nothing, because its text is only a display of
            // the current zoom.
            if (viewModel.CurrentScale == viewModel.ScaleCollection[0])
                return;
            scaleText = viewModel.CurrentScale.DisplayName;
            // DisplayName ends in a percent sign. For example, "150%" is cut to "150", parsed to
            // 150 and divided to 1.5. double.Parse uses the current culture.
            scaleText = scaleText.Substring( 0, scaleText.Length-1);
            scale=double.Parse(scaleText);
            scale = scale/100;
            // The event is published with a null sender, and subscribers receive the ratio rather
            // than the percentage.
            EventAggregator<StatusBarScaleChangedEventArgs>.Instance.Publish(null, new StatusBarScaleChangedEventArgs()
            {
                Scale = scale,
            });
        }
        #endregion 缩放

        #region 列表视图

        /// <summary>
        /// 左列表文件更改事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArg"></param>
        public static void FolderSelectedChanged(object sender, FolderSelectedChangedEventArg eventArg)
        {
            StatusBarViewModel statusBarViewModel = SoltaRix.ViewModels.ViewModelLocator.GetInstance().StatusBarViewModel;
            if (statusBarViewModel != null)
            {
                // Both branches store the event's file, null included, so clearing the folder
                // selection also clears the status bar's file.
                if (eventArg.CurrentFile != null)
                {
                    statusBarViewModel.File = eventArg.CurrentFile;
                }
                else
                {
                    statusBarViewModel.File = null;
                }
            }


        }

        /// <summary>
        /// 设置自动贴片工具打开状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void AutoFigTranslatingStateEvent(object sender, AutoFigTranslatingStateEventArg e)
        {
            StatusBarViewModel statusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;
            // ShadeLayer follows the auto-fig tool's open state and is true while the tool is
            // open.
            statusBarViewModel.ShadeLayer = e.IsOpen;
        }

        public static void CaptureStatusChanged(object sender, CaptureStatusChangedEventArg eventArg)
        {
            StatusBarViewModel statusBarViewModel = ViewModelLocator.GetInstance().StatusBarViewModel;
            // ShadeLayer is raised while capture runs and lowered when it ends. The auto-fig
            // handler writes the same flag, so whichever event arrives last decides its value.
            statusBarViewModel.ShadeLayer = eventArg.IsBegin;


        }
        #endregion 列表视图


        #region 底部工具栏

        /// <summary>
        /// 	AjustDisplay切换视频命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        internal static void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            try
            {
                StatusBarViewModel statusBarVm = ViewModelLocator.GetInstance().StatusBarViewModel;

                // Normal hides both resolution pickers, VisualizerType shows only the visualizer
                // picker, and any other type shows only the video picker.
                if (e.NavigationParameter.ResolutionType == ResolutionTypeEnum.Normal)
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Hidden;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Hidden;
                }
                else if (e.NavigationParameter.ResolutionType == ResolutionTypeEnum.VisualizerType)
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Hidden;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Visible;
                }
                else
                {
                    statusBarVm.VideoResolutionVisible = Visibility.Visible;
                    statusBarVm.VisualizerResolutionVisible = Visibility.Hidden;
                }
                // The set-to-video button is shown only while the Visualizer page is active.
                statusBarVm.SetToVideoBtnVisible = e.Navigation == NavigationEnum.Visualizer;

                // When IsUseOnlySubCamera is 0, the method stops here; the sub-camera handling
                // below runs only for other values.
                if (App.SoftwareModel.IsUseOnlySubCamera == 0)
                    return;
                // This checks whether the scene lists any main camera, which decides whether sub
                // devices must stand in for it.
                var IsMaincamera = statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.DeviceType == DeviceTypeEnum.Main);
                if (e.Navigation == NavigationEnum.Visualizer && !IsMaincamera)
                {
                    foreach (var item in statusBarVm.VideoManagerViewModel.SubDevice.DeviceCollection)
                    {
                        // Sub devices are merged in only when their PID and VID pair is not
                        // already listed, so repeated visits to Visualizer add no duplicates.
                        if (statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.PID == item.PID && o.VID == item.VID) == false)
                        {
                            statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Add(item);
                        }
                    }
                    // The status bar then shares the scene's own collection and scene object and
                    // selects the first device. The main camera is also flagged as enabled.
                    statusBarVm.MainDeviceCollection = statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection;
                    statusBarVm.CurrentMainDevice = statusBarVm.VideoManagerViewModel.MainDeviceScene;
                    statusBarVm.DeviceIndex = 0;
                    statusBarVm.VideoManagerViewModel.IsMainCameraEnable = true;
                }
                else if (e.PreNavigation == NavigationEnum.Photo)
                {
                    // This branch runs when leaving Photo for any view other than Visualizer,
                    // while the current device is not a sub device, no main device is listed, the
                    // list is not empty, and no device switch is under way.
                    if (statusBarVm.VideoManagerViewModel.MainDeviceScene.CurrentDevice.DeviceType != DeviceTypeEnum.Sub
                        && !statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Any(o => o.DeviceType == DeviceTypeEnum.Main)
                        && statusBarVm.VideoManagerViewModel.MainDeviceScene.DeviceCollection.Count > 0
                        && e.Navigation != NavigationEnum.Visualizer)
                    {
                        if (SoltaRix.Services.SwitchDeviceListModelSvc.Instance.IsSwitching == false)
                        {
                            // Listeners are told that only a sub device is in use before any
                            // resources are released.
                            EventAggregator<VideoBeforeOptionEventArgs>.Instance.Publish(null, new VideoBeforeOptionEventArgs() { Status = VideoManagerStatus.OnlySubDevice });
                            Task.Factory.StartNew(() =>
                          {
                              // Resources are released off the UI thread. The continuation then
                              // goes back through the Dispatcher because it clears a collection
                              // and sets properties that the view uses.
                              statusBarVm.VideoManagerViewModel.MainDeviceScene.ReleaseWorkingResource();
                              
                          }).ContinueWith(r => System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                          {
                              statusBarVm.MainDeviceCollection.Clear();
                              // A blank BaseDevice replaces the scene rather than null, and the
                              // video settings button is collapsed.
                              statusBarVm.CurrentMainDevice = new BaseDevice();
                              statusBarVm.VideoSettingVisibility = Visibility.Collapsed;
                          })));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in this handler is caught and logged. Only the stack trace is
                // written, not the exception message.
                LogHelper.LogError("StatusBar NavigationSelectionChanged error:" + ex.StackTrace);
            }
        }



        #endregion 底部工具栏
    }
}
