/*
 * Handles touch gestures on camera panes, switches the view among capture modes, renders board
 * canvases to image and PDF files, and reacts to device, curtain, session and aerial events. A
 * capture mode change arrives in CaptureTypeChangedEvent, which calls SetCaptureType. That method
 * sets resolutions through SwitchResolutons, swaps the layout with SwitchToNormalCapture or
 * SwitchToStopMotion, and then sets per-sub-item flags. SwitchResolutons assigns CurVisualModel,
 * which most later steps read, so each mode calls it first. Canvas capture renders the visible
 * canvas to a temp file with SaveElement, may draw it over the camera image, and then crops the
 * result to the target path.
 */
namespace SoltaRix.ViewModels.Visualizer
{
    using SoltaRix.Helpers.ImageManager;
    using SoltaRix.Views;
    using SoltaRix.Enums;
    using SoltaRix.Enums.SubWindows;
    using SoltaRix.EventHandlers;
    using SoltaRix.EventHandlers.Folder;
    using SoltaRix.EventHandlers.VisualizerPanel;
    using SoltaRix.Helpers;
    using SoltaRix.Helpers.Export;
    using SoltaRix.Models.VideoManager;
    using SoltaRix.Models.Visualizer;
    using SoltaRix.Services.SubWindows;
    using SoltaRix.ViewModels.Services.Visualizer;
    using SoltaRix.ViewModels.VideoManager;
    using LanleVel.Log;
    using LanleVel.MVVM.Framework;
    using SoltaRix.Services.VisualizerNavigation;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using VP = Enums.VP;
    using SoltaRix.EventHandlers.VideoManager;

    public partial class VisualizerViewModel
    {
        /// <summary>
        /// Passes the translation of this manipulation step to SoftMove. DeltaManipulation holds
        /// only the change since the previous delta event, so a drag moves the item in small
        /// increments rather than by its total distance.
        /// </summary>
        public void DoubleFMove(System.Windows.Input.ManipulationDeltaEventArgs e, VisualizerModel item)
        {
            var deltaManipulation = e.DeltaManipulation;
            SoftMove(deltaManipulation.Translation.X, deltaManipulation.Translation.Y, item);
        }

        /// <summary>
        /// 双指操作
        /// </summary>
        /// <param name="parameter"></param>
        private void ManipulationDelta(EventCommandParameter parameter)
        {
            // The command parameter carries the WPF event args, the sender element and, as
            // Parameter, the id of the pane, which GetItemById maps to its VisualizerModel.
            ManipulationDeltaEventArgs e = parameter.EventArgs as ManipulationDeltaEventArgs;
            FrameworkElement uc = parameter.Sender as FrameworkElement;
            var id = parameter.Parameter.ToString();
            var item = GetItemById(id);
            // The manipulator count picks the action. Two fingers scale and move. More than two
            // only move, in the Manital state. One finger only scales, and DoubleFScale then uses
            // that finger's own position as the midpoint, because First and Last are the same
            // manipulator.
            if (e.Manipulators.Count() == 2)
            {
                manipulationEnum = VP.ManipulationEnum.Double;
                DoubleFScale(e, uc, item);
                DoubleFMove(e, item);
            }
            if (e.Manipulators.Count() > 2)
            {
                manipulationEnum = VP.ManipulationEnum.Manital;
                DoubleFMove(e, item);
            }
            if (e.Manipulators.Count() == 1)
            {
                manipulationEnum = VP.ManipulationEnum.Double;
                DoubleFScale(e, uc, item);
            }
        }


        public void DoubleFScale(ManipulationDeltaEventArgs e, FrameworkElement uc, VisualizerModel item)
        {
            var deltaManipulation = e.DeltaManipulation;
            var point = new Point();
            // The midpoint of the first and last manipulators, in uc's coordinates. For example,
            // fingers at (100,50) and (300,150) give (200,100).
            point.X = (e.Manipulators.First().GetPosition(uc).X + e.Manipulators.Last().GetPosition(uc).X) / 2;
            point.Y = (e.Manipulators.First().GetPosition(uc).Y + e.Manipulators.Last().GetPosition(uc).Y) / 2;
            // Only the X scale factor of the step is used, as one uniform zoom value.
            var value = deltaManipulation.Scale.X;

            IRenderVisulizerOptionSvc renderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            // Converts the midpoint from the element's layout units to the render container's
            // units. For example, a container 1920 wide over an element 960 wide gives dpifx 2, so
            // a midpoint X of 200 becomes 400. An empty rect leaves both factors at 1, and the
            // point passes through unscaled.
            var rect = renderVisulizerOptionSvc.GetFirstContainerRect(item.Key);
            var dpifx = 1.0;
            var dpify = 1.0;

            if (rect.Width > 0 && rect.Height > 0)
            {
                dpifx = rect.Width / uc.ActualWidth;
                dpify = rect.Height / uc.ActualHeight;
            }

            SoftZoom(true, item, 0, value, point.X * dpifx, point.Y * dpify);
        }

        private void ManipulationCompleted(EventCommandParameter parameter)
        {
            // Resets the state when the gesture ends, so the next gesture starts from Single.
            manipulationEnum = VP.ManipulationEnum.Single;
        }

        /// <summary>
        /// 设备和分辨率可用状态改变
        /// </summary>
        private void DevsAndResolutionsEnableEvent(object sender, DevsAndResolutionsEnableEventArg e)
        {
            // Both the camera-set flag and the resolution flag of every sub item follow
            // IsDisableDevChange only; IsDisableResolutionChange is not read here.
            if (VisualizerModels == null || VisualizerModels.Count < 0) return;

            foreach (var item in VisualizerModels)
            {
                if (item.SubItems != null)
                {
                    foreach (var sub in item.SubItems)
                    {
                        sub.CameraSetEnabled = !e.IsDisableDevChange;
                        sub.ResolutionEnabled = !e.IsDisableDevChange;
                    }
                }
            }
        }



        /// <summary>
        /// Picks the resolution list for the first pane's first sub item. When isRecord is true it
        /// uses the device's video list and selects its first entry. Otherwise it uses the preview
        /// list and selects the entry matching the last saved width and height. For example, a
        /// saved size of 1280×720 against a list of 1920×1080 and 1280×720 selects 1280×720. With
        /// no match, CurResolution becomes null.
        /// </summary>
        private void SwitchResolutons(bool isRecord)
        {
            if (VisualizerModels == null || !(VisualizerModels.Count > 0)) return;

            // Only the first sub item of the first VisualizerModel becomes CurVisualModel. When that
            // item has no sub items, CurVisualModel is null and nothing more is done.
            CurVisualModel = VisualizerModels[0].SubItems == null ? null : VisualizerModels[0].SubItems.FirstOrDefault();

            if (CurVisualModel == null || CurVisualModel.Key < 0) return;

            // The device is found by its key. A missing device, or an empty video resolution list,
            // leaves the model's resolutions unchanged in both branches, because the count check
            // is made on VideoResolutionCollection even for the preview path.
            MainDevice main = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == CurVisualModel.Key);
            if (main == null) return;

            if (main.VideoResolutionCollection.Count <= 0) return;

            if (isRecord)
            {
                CurVisualModel.Resolutions = main.VideoResolutionCollection;
                CurVisualModel.CurResolution = main.VideoResolutionCollection.FirstOrDefault();
            }
            else
            {
                // The last preview size is read from the saved settings under these two keys.
                var lastWidth = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                var lastHeight = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                CurVisualModel.Resolutions = main.ResolutionCollection;
                CurVisualModel.CurResolution = main.ResolutionCollection.FirstOrDefault(o => o.Width == lastWidth && o.Height == lastHeight);
            }
        }

        /// <summary>
        /// Reopens the camera in a new decode format. The camera is closed, the FFMPEG decode flag
        /// is set for its key, and the camera is reopened at the given size with a format index.
        /// The method returns early when there is no current model, no device, fewer than two
        /// formats, or no current format. It also returns early when the current format already has
        /// this name, unless the device is of type AUDIO.
        /// </summary>
        private void SwitchDecodeType(string subType, int width, int height)
        {
            if (CurVisualModel == null) return;

            MainDevice main = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == CurVisualModel.Key);
            if (main == null) return;

            if (main.VideoFormatCollection == null || !(main.VideoFormatCollection.Count > 1)) return;

            if (main.CurrentFormat == null) return;

            if (main.CurrentFormat.FormatName == subType && main.CurrentDevice.DeviceType != DeviceType.AUDIO) return;

            if (subType == "H.264")
            {
                // The name is compared in upper case, so a format listed as "h.264" also matches.
                // When one is found, decoding is set to 1 and the camera opens with that format's
                // index. Otherwise it is set to 0 and opens with index 0.
                var format = main.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                if (format == null)
                {
                    main.CloseCamera();
                    CamSDKHelper.camSetDecodeByFFMPEG(main.CurrentDevice.Key, 0);
                    main.OpenCamera(width, height, 0);
                }
                else
                {
                    main.CloseCamera();
                    CamSDKHelper.camSetDecodeByFFMPEG(main.CurrentDevice.Key, 1);
                    var index = main.VideoFormatCollection.IndexOf(format);
                    main.OpenCamera(width, height, index);
                }
            }
            else
            {
                // Any other subtype opens with decode flag 0 and format index 0. The model's
                // current resolution then follows the requested size if the list has that size;
                // otherwise the previous selection stays.
                main.CloseCamera();
                CamSDKHelper.camSetDecodeByFFMPEG(main.CurrentDevice.Key, 0);
                main.OpenCamera(width, height, 0);
                if (CurVisualModel.Resolutions != null)
                {
                    ResolutionModel item = CurVisualModel.Resolutions.FirstOrDefault(o => o.Width == width && o.Height == height);
                    if (item != null)
                    {
                        CurVisualModel.CurResolution = item;
                    }
                }
            }
        }

        private void SetCaptureType(VP.CaptureType type)
        {
            // A first pane without a sub item leaves no CurVisualModel for the modes below.
            if (VisualizerModels != null && VisualizerModels.Count > 0 && VisualizerModels[0].SubItems?.FirstOrDefault() == null) return;
            // This runs before any case below calls SwitchResolutons, so it reads curVisualModel
            // as it stood when the call began. Every mode except DesktopDetect clears the cropping
            // style to None here.
            if (type != VP.CaptureType.DesktopDetect)
            {
                ViewModelLocator.GetInstance().IVideoManagerService.SetCroppingStyle(curVisualModel.Key, CroppingEnum.None, false);
            }

            // Each case sets, in order: the resolution list (true means the video list, false
            // means the saved preview size), the layout, the aerial state, handwriting, hand
            // detection, the soft zoom/rotate disable flags, isDisableSoftMove and manual
            // cropping. The modes that set isDisableSoftMove to true also call ResetPTZ.
            switch (type)
            {
                // Stop motion uses the video resolution list and its own layout. It disables the
                // soft zoom and rotate controls but still allows soft move.
                case VP.CaptureType.StopMotion:
                    SwitchResolutons(true);
                    SwitchToStopMotion();
                    DeviceListOps.Instance.SetHandWrite(false);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Area capture shares the Normal path. It uses the saved preview size and turns
                // aerial on. It is the only path that enables the soft zoom and rotate controls.
                case VP.CaptureType.AeraCapture:
                case VP.CaptureType.Normal:
                    SwitchResolutons(false);
                    SwitchToNormalCapture();
                    SetAerialStatus(true, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(false);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Record uses the video resolution list, turns aerial off, blocks soft move and
                // resets the PTZ state of the current model.
                case VP.CaptureType.Record:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    ResetPTZ(CurVisualModel);
                    SetManualCropping(false);
                    break;
                // Hand detection is stopped before handwriting is switched on. MagicWriting is the
                // only mode that passes true to SetHandWrite.
                case VP.CaptureType.MagicWriting:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(true, CurVisualModel.Key);
                    HandDetectSvc.Instance.StopDectect();
                    DeviceListOps.Instance.SetHandWrite(true);
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // Desktop detection is the one mode that sets a cropping style other than None,
                // here AutomaticDesktop. It also turns on RGB drawing for the current key.
                case VP.CaptureType.DesktopDetect:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    ViewModelLocator.GetInstance().IVideoManagerService.SetCroppingStyle(curVisualModel.Key,
                        CroppingEnum.AutomaticDesktop, false);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    ResetPTZ(CurVisualModel);
                    SetManualCropping(false);
                    DeviceListOps.Instance.SetRGBDrawStatus(CurVisualModel.Key, true);
                    break;
                // Manual detection uses the preview size and shows manual cropping. It then
                // switches the toolbar to move mode, hides masks, curtain, grid lines and aerial,
                // and hides the ink canvas and toolbar. These steps must follow
                // SwitchToNormalCapture, which had just made the ink canvas and toolbar visible.
                case VP.CaptureType.ManualDetect:
                    SwitchResolutons(false);
                    SwitchToNormalCapture();
                    SetAerialStatus(false, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    HandDetectSvc.Instance.StopDectect();
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = true;
                    ResetPTZ(CurVisualModel);
                    SetManualCropping(true);
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsMoveChecked = true;
                    ViewModelLocator.GetInstance().ToolBarViewModel.SetMoveModel();
                    FigureMaskVisible = Visibility.Collapsed;
                    EllispeMaskVisible = Visibility.Collapsed;
                    CurTainVisible = Visibility.Collapsed;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCurTain = false;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenGridLines = false;
                    AerialModel.AerialVisible = Visibility.Hidden;
                    CustomInkCanvasVisibility = Visibility.Collapsed;
                    IsShowToolBar = false;
                    break;
                // TwoFingerZoom is the only mode that starts hand detection, and it does so for
                // the current model's key.
                case VP.CaptureType.TwoFingerZoom:
                    SwitchResolutons(true);
                    SwitchToNormalCapture();
                    SetAerialStatus(true, CurVisualModel.Key);
                    DeviceListOps.Instance.SetHandWrite(false);
                    HandDetectSvc.Instance.StartDectect(CurVisualModel.Key);
                    SetBtnSoftPTZDisable(true);
                    isDisableSoftMove = false;
                    SetManualCropping(false);
                    break;
                // A type with no case changes nothing in the switch, but the cropping reset above
                // and the area-frame lines below still apply.
                default:
                    break;
            }
            // The area frame shows in area capture only; while it shows, the board keeps its mode.
            AreaCaptureVisible = type == VP.CaptureType.AeraCapture ? Visibility.Visible : Visibility.Collapsed;
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.WhiteBorderPanelViewModel.DisableSetWBState = type == VP.CaptureType.AeraCapture;
        }

        /// <summary>
        /// Called only by Record, DesktopDetect and ManualDetect, the modes that set
        /// isDisableSoftMove to true. It resets PTZ for the model's key, zeroes the aerial angle,
        /// flags the aerial location for reset and sets isOpmationSize.
        /// </summary>
        private void ResetPTZ(VisualizerModel model)
        {
            model.ResetAllPTZ(model.Key);

            AerialModel.Angle = 0;
            AerialModel.IsResetLoaltion = true;
            isOpmationSize = true;
        }

        private void SetManualCropping(bool isShow)
        {
            // Without a current model, the cropping state is left as it is.
            if (CurVisualModel == null) return;

            CurVisualModel.CroppingModel.IsShow = isShow;
        }

        /// <summary>
        /// The mode is applied before CurrentCaptureType is stored, so during SetCaptureType that
        /// property still holds the previous mode.
        /// </summary>
        private void CaptureTypeChangedEvent(object sender, CaptureTypeChangedEventArg e)
        {
            SetCaptureType(e.CaptureType);
            CurrentCaptureType = e.CaptureType;
        }

        private void SetBtnSoftPTZDisable(bool isDisable)
        {
            // Writes the same value to the soft-zoom and rotate disable flags of every sub item in
            // every pane.
            if (VisualizerModels == null || !(VisualizerModels.Count > 0)) return;

            foreach (var item in VisualizerModels)
            {
                if (item.SubItems != null)
                {
                    foreach (var sub in item.SubItems)
                    {
                        if (isDisable)
                        {
                            sub.IsSoftZoomDisabled = true;
                            sub.IsDisableRotateSet = true;
                        }
                        else
                        {
                            sub.IsSoftZoomDisabled = false;
                            sub.IsDisableRotateSet = false;
                        }
                    }
                }
            }

        }

        #region 切换界面
        /// <summary>
        /// 切换到普通截图截屏录像
        /// </summary>
        private void SwitchToNormalCapture()
        {
            // Restores the header, the full-screen control, the folder grid, the toolbar and the
            // ink canvas, and hides the stop-motion view. These are the layout changes
            // SwitchToStopMotion makes, in reverse.
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.HeaderGridVisible = Visibility.Visible;

            StopMotionViewModel.Visible = Visibility.Collapsed;
            FullSreenUCVisibility = Visibility.Visible;
            view.SHFolderGrid.Visibility = Visibility.Visible;
            IsShowFolderChecked = true;

            view.SHToolBarGrid.Visibility = Visibility.Visible;
            IsShowToolBar = true;

            CustomInkCanvasVisibility = Visibility.Visible;

            if (IsNormalType)
            {
                // The device is looked up once, by the current model's key, and shared by every
                // sub item of every pane. It is null when no device matches. Each sub item is
                // unfrozen, and its freeze box is enabled again.
                var device = DeviceListOps.Instance.DeviceList.FirstOrDefault(O => O.CurrentDevice.Key == CurVisualModel.Key);
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var sub in item.SubItems)
                            {
                                sub.IsFreenZeenVideo = false;
                                SetFreezen(sub, device);
                                sub.IsDisableFreeZeenBox = false;
                            }
                        }
                    }
                }
            }

            StopMotionViewModel.FileListViewModel.Visible = Visibility.Collapsed;

            // Publishes with both flags false. The handler for this argument type in this class
            // sets CameraSetEnabled and ResolutionEnabled from IsDisableDevChange, so false
            // enables both.
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                 EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.Publish(this,
                    new DevsAndResolutionsEnableEventArg() { IsDisableDevChange = false, IsDisableResolutionChange = false });
        }

        /// <summary>
        /// 切换到定格动画
        /// </summary>
        private void SwitchToStopMotion()
        {
            // Aerial is switched off before the layout changes to the stop-motion view.
            SetAerialStatus(false, CurVisualModel.Key);

            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.HeaderGridVisible = Visibility.Collapsed;

            StopMotionViewModel.Visible = Visibility.Visible;
            FullSreenUCVisibility = Visibility.Collapsed;
            view.SHFolderGrid.Visibility = Visibility.Collapsed;
            IsShowFolderChecked = false;

            view.SHToolBarGrid.Visibility = Visibility.Collapsed;
            IsShowToolBar = false;

            if (IsNormalType)
            {
                var device = DeviceListOps.Instance.DeviceList.FirstOrDefault(O => O.CurrentDevice.Key == CurVisualModel.Key);
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var sub in item.SubItems)
                            {
                                // Each sub item is unfrozen with its freeze box disabled. The
                                // one-to-one view is switched off and its control disabled.
                                // SetViewOrignal runs only when a device matched the current key.
                                sub.IsFreenZeenVideo = false;
                                SetFreezen(sub, device);
                                sub.IsDisableFreeZeenBox = true;
                                sub.IsOneToOne = false;
                                if (device != null)
                                    sub.SetViewOrignal(device.CurrentDevice.Key, false);
                                sub.IsOneToOneDisable = true;
                            }
                        }
                    }
                }
            }

            // The file list is shown, and device and resolution changes are locked, only when
            // stop-motion files already exist. With none, the enable state published earlier
            // stays.
            if (StopMotionViewModel.FileListViewModel.FileCollection.Count > 0)
            {
                StopMotionViewModel.FileListViewModel.Visible = Visibility.Visible;
                EventAggregator<DevsAndResolutionsEnableEventArg>.Instance.
                Publish(this, new DevsAndResolutionsEnableEventArg() { IsDisableDevChange = true, IsDisableResolutionChange = true });
            }
            CustomInkCanvasVisibility = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsMoveChecked = true;
            ViewModelLocator.GetInstance().ToolBarViewModel.SetMoveModel();
            FigureMaskVisible = Visibility.Collapsed;
            EllispeMaskVisible = Visibility.Collapsed;
            CurTainVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCurTain = false;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsOpenGridLines = false;


            // The image size is set only while it is still zero. It takes the container rect for
            // the current key, or the main window's size when that rect is empty. For example, a
            // 0×0 rect and a 1280×800 window give 1280×800.
            if (StopMotionViewModel.ImageWidth == 0 || StopMotionViewModel.ImageHeight == 0)
            {
                IRenderVisulizerOptionSvc renderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                var rect = renderVisulizerOptionSvc.GetFirstContainerRect(CurVisualModel.Key);

                if (rect.Width <= 0 || rect.Height <= 0)
                {
                    StopMotionViewModel.ImageWidth = Application.Current.MainWindow.ActualWidth;
                    StopMotionViewModel.ImageHeight = Application.Current.MainWindow.ActualHeight;
                }
                else
                {
                    StopMotionViewModel.ImageWidth = rect.Width;
                    StopMotionViewModel.ImageHeight = rect.Height;
                }
            }

            // A 640×480 resolution stretches with Fill, and a null resolution uses UniformToFill.
            // Any other resolution leaves BackImageStretch as it was.
            if (CurVisualModel.CurResolution != null)
            {
                if (CurVisualModel.CurResolution.Width == 640 && CurVisualModel.CurResolution.Height == 480)
                {
                    StopMotionViewModel.BackImageStretch = Stretch.Fill;
                }
            }
            else
            {
                StopMotionViewModel.BackImageStretch = Stretch.UniformToFill;
            }

            // Temp files are cleared on each switch into stop motion.
            StopMotionViewModel.ClearStopMotionTempFiles();
        }

        #endregion

        #region 区域识别 绿幕识别视图显示

        /// <summary>
        /// 关闭绿幕识别等
        /// </summary>
        /// <param name="parameter"></param>
        private void CloseAreaCapture(EventCommandParameter parameter)
        {
            // Undoes what SetCaptureType sets for AeraCapture: the area frame is hidden and the
            // board may change its state again.
            AreaCaptureVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.WhiteBorderPanelViewModel.DisableSetWBState = false;
        }

        /// <summary>
        /// 视框识别和绿幕识别
        /// </summary>
        /// <param name="parameter"></param>
        private void AreaCapture(EventCommandParameter parameter)
        {
            // Arguments of another type are ignored. Otherwise the selected rect is forwarded as
            // an area capture to the navigation view model.
            AreaCaptureRoutEventArg e = parameter.EventArgs as AreaCaptureRoutEventArg;
            if (e == null) return;

            ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.NavigationViewModel.Capture(VP.CaptureType.AeraCapture, e.Rect);
        }

        #endregion

        #region 画板截屏

        /// <summary>
        /// 画板截屏保存
        /// </summary>
        public void CaptureCanvas(Int32Rect rect, bool isAreaCapture, string imgPath)
        {
            // Nothing is written to imgPath when no canvas is visible or the canvas's Width or
            // Height is zero.
            var canvas = GetCurrentWBCanvas();
            if (canvas == null) return;

            if (canvas.Width == 0 || canvas.Height == 0) return;

            // The temp name is built from the TEMP environment variable and a new GUID, so each
            // call gets its own file.
            string curFullPath = Environment.GetEnvironmentVariable("TEMP") + "\\" + Guid.NewGuid().ToString() + ".jpg";

            SaveElement(canvas, curFullPath);

            #region 以前的思路，保存整个activebar
            //width裁剪需要是8的整数倍，否则合成的剪裁图的左右边界附近会存在少许白边

            if (!isAreaCapture)
            {
                SaveElement(canvas, curFullPath);
                // For a full capture the crop covers the whole canvas, with its width rounded down
                // to a multiple of 8. For example, 1366×768 becomes 1360×768. Int32Rect is a
                // struct, so these changes stay local to this call.
                rect.X = 0;
                rect.Y = 0;
                rect.Width = ((int)canvas.Width / 8) * 8;
                rect.Height = (int)canvas.Height;
            }

            #endregion

            // Outside the board pages the camera's picture is in its native pane, not in the
            // canvas: the drawings go over the selected camera's pane.
            if (canvas == view.CustomInkCanvas)
                DrawOverCamera(curFullPath);

            //剪裁图片
            BitmapHelper.CutImage(curFullPath, imgPath, rect);
        }

        /// <summary>
        /// Saves what the selected camera's SDL pane shows and draws the rendered canvas at
        /// canvasPath over it, into canvasPath.
        /// </summary>
        private void DrawOverCamera(string canvasPath)
        {
            // With no selected device, canvasPath keeps only the rendered canvas. The camera frame
            // is saved to its own temp BMP, drawn under the canvas only if the save produced a
            // file, and deleted either way.
            MainDevice device = GetSelectedDev();
            if (device == null)
                return;
            string cameraPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".bmp");
            PreViewControl.SDLRenderSvc.SDL2_SaveImage(device.CurrentDevice.Key, cameraPath);
            if (File.Exists(cameraPath))
                BitmapHelper.DrawOver(cameraPath, canvasPath);
            FileHelper.DeleteFile(cameraPath);
        }

        /// <summary>
        /// The ink canvas wins whenever it is visible. Otherwise the first visible child of
        /// WhiteCanvasGrid is returned, in child order, or null when every page is hidden.
        /// </summary>
        private FrameworkElement GetCurrentWBCanvas()
        {
            if (CustomInkCanvasVisibility == Visibility.Visible)
            {
                return view.CustomInkCanvas;
            }
            else
            {
                foreach (var item in view.WhiteCanvasGrid.Children)
                {
                    FrameworkElement element = item as FrameworkElement;
                    if (element != null && element.Visibility == Visibility.Visible)
                    {
                        return element;
                    }
                }
            }
            return null;
        }

        #endregion

        #region 白板保存PDF

        /// <summary>
        /// 白板保存为pdf
        /// </summary>
        private void WBSaveEvent(object sender, WBSaveEventArg e)
        {
            // Only the PDF file type is handled; other types do nothing.
            if (e.FileType == FileTypeEnum.PDF)
            {
                IProcessWindowFactory processWindowFactory = IocContainer.Resolve<IProcessWindowFactory>();
                Window processWindow = null;
                Dictionary<string, string> pack = LanguageHelper.CurrentPackage;
                // The progress window takes its title from the current language package under
                // EXPORTTIPTITLEKEY.
                processWindow = processWindowFactory.CreateOnlyProcessWindow(pack["EXPORTTIPTITLEKEY"] + "...", ViewModelLocator.MainViewInstance, false);
                var files = new List<string>();
                //显示处理中的提示框

                var task = Task.Factory.StartNew(() =>
                {
                    // Rendering WPF elements must happen on the UI thread, so the background task
                    // blocks on Dispatcher.Invoke until every page is saved. Hidden pages are
                    // rendered too, because SaveElement makes each element visible while it
                    // renders.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        foreach (var item in view.WhiteCanvasGrid.Children)
                        {
                            string curFullPath = Environment.GetEnvironmentVariable("TEMP") + "\\" + Guid.NewGuid().ToString() + ".jpg";
                            SaveElement(item as FrameworkElement, curFullPath);
                            files.Add(curFullPath);
                        }
                    }));

                    //接下来生成PDF
                    if (files.Count > 0)
                    {
                        //防止文件丢失
                        for (int i = files.Count - 1; i >= 0; i--)
                        {
                            if (!File.Exists(files[i]))
                                files.RemoveAt(i);
                        }

                        // With an empty SavePath no PDF is built, but the temp images are still
                        // deleted in the continuation.
                        if (!string.IsNullOrEmpty(e.SavePath))
                        {
                            foreach (var item in files)
                            {
                                // The images are queued in page order and then converted with
                                // standard compression quality.
                                CmConvertHelper.AddFileToPDFList(item);
                            }
                            var code = CmConvertHelper.ConvertToPDF(e.SavePath, ExportApplictionHelper.Instance.SetPDFQuality(CompressionEnum.Standard));
                        }
                    }
                });

                // ContinueWith runs after the task ends, faulted or not. On the UI thread it
                // deletes the temp images, announces the PDF to the folder view if the file
                // exists, and closes the progress window.
                task.ContinueWith(r =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (files.Count > 0)
                        {
                            foreach (var item in files)
                            {
                                if (File.Exists(item))
                                {
                                    File.Delete(item);
                                }
                            }
                        }
                        if (File.Exists(e.SavePath))
                        {
                            FolderAddItemEventArg addItem = new FolderAddItemEventArg(null);
                            addItem.InitalizationWhenExistFile(e.SavePath, false);
                            EventAggregator<FolderAddItemEventArg>.Instance.Publish(null, addItem);
                        }

                        processWindow.Close();
                    }));

                });
                // Show does not block, so the handler returns while the export runs. The
                // continuation closes the window.
                processWindow.Show();
            }
        }

        /// <summary>
        /// Renders the element at its Width and Height at 96 DPI in Pbgra32 and writes it as PNG.
        /// Fractional sizes are truncated; for example, 1366.6 gives 1366 pixels. A zero size
        /// writes no file.
        /// </summary>
        private void SaveElement(FrameworkElement canvas, string fileName)
        {
            if (canvas.Width == 0 || canvas.Height == 0) return;


            Visibility comVisible = canvas.Visibility;
            // The element is made visible only while it renders, so hidden board pages can be
            // captured, and its visibility is restored afterwards.
            canvas.Visibility = Visibility.Visible;
            Size size = new Size(canvas.Width, canvas.Height);
            RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((Int32)size.Width, (Int32)size.Height, 96d, 96d, PixelFormats.Pbgra32);
            renderTargetBitmap.Render(canvas);

            PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
            pngBitmapEncoder.Frames.Add(BitmapFrame.Create(renderTargetBitmap));

            // FileMode.Create overwrites any existing file, and the using block disposes the
            // stream.
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                pngBitmapEncoder.Save(stream);
                stream.Close();
            }
            canvas.Visibility = comVisible;
        }

        #endregion


        /// <summary>
        /// 电子幕布状态
        /// </summary>
        private void CurTainStatusChangedEvent(object sender, CurTainStatusChangedEventArg e)
        {
            // CurTainType is updated only when the curtain opens; closing keeps the last type.
            if (e.IsOpen)
            {
                CurTainVisible = Visibility.Visible;
                CurTainType = e.CurTainType;
            }
            else
            {
                CurTainVisible = Visibility.Collapsed;
            }
        }


        private void SystemEvents_SessionSwitch(object sender, Microsoft.Win32.SessionSwitchEventArgs e)
        {
            // The work runs on a thread-pool task after a two-second sleep, not on the UI thread.
            // Lock stops multi-record and unloads the SDK. Other reasons are ignored.
            Task.Factory.StartNew(() =>
            {
                System.Threading.Thread.Sleep(2000);
                switch (e.Reason)
                {
                    case Microsoft.Win32.SessionSwitchReason.SessionLock:

                        //停止录像：
                        EventAggregator<StopMultiRecordEventArgs>.Instance.Publish(this, new StopMultiRecordEventArgs());
                        DeviceListOps.Instance.UnloadSDK(ViewModelLocator.GetInstance().VideoManagerViewModel);
                        LogHelper.LogInfo("system has Suspend");
                        break;
                    case Microsoft.Win32.SessionSwitchReason.SessionUnlock:

                        // The value passed to ReloadSDK is 2 when the device state is AP or STA,
                        // and 1 otherwise.
                        int mic = 1;
                        if (App.DevieStateEnum == VP.DevieStateEnum.AP || App.DevieStateEnum == VP.DevieStateEnum.STA)
                        {
                            mic = 2;
                        }

                        DeviceListOps.Instance.ReloadSDK(ViewModelLocator.GetInstance().VideoManagerViewModel, mic, () =>
                        {
                            // After the reload, the callback publishes a device reset with a
                            // snapshot copy of the current device list, marked as showing video.
                            EventAggregator<ReSetDevicesEventArg>.Instance.Publish(this, new ReSetDevicesEventArg() { IsVideoShowing = true, Devices = DeviceListOps.Instance.DeviceList.ToList() });
                        });

                        LogHelper.LogInfo("system has Resume");
                        break;
                    default:
                        break;
                }
            });
        }

        private void VDeviceShowChangedEvent(object sender, VDeviceShowChangedEventArg e)
        {
            // Hiding collapses aerial. Showing turns aerial on for the first device in the list,
            // not for CurVisualModel, and only when aerial is not disabled and the list is not
            // empty.
            if (!e.IsShow)
            {
                AerialModel.AerialVisible = Visibility.Collapsed;
            }
            else
            {
                if (!AerialModel.IsDisableAerial)
                {
                    if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                    {
                        SetAerialStatus(true, DeviceListOps.Instance.DeviceList[0].CurrentDevice.Key);
                    }
                }
            }
        }

        private void ArialStatusChangedEvent(object sender, ArialStatusChangedEventArg e)
        {
            // Forwards the open flag for the current model's key.
            SetAerialStatus(e.IsOpen, CurVisualModel.Key);
        }
    }
}
