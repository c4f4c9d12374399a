/*
 * Manages the stack of whiteboard pages, the preview layout and the navigation modes for the
 * visualizer view. Each page is a Border in view.WhiteCanvasGrid holding a CustomInkCanvas, and a
 * page's position among the grid's children is the page index used by the add, remove, switch and
 * save events. Showing a page collapses the others and sets CanvasGridBackground: white when the
 * page's background is a VisualBrush, transparent otherwise. Device and split-screen events
 * dispose and rebuild VisualizerModels through ClearAllModes before registering a new preview
 * layout with the render service. VPNavigationSelectedChanged moves the view and toolbar between
 * split-screen, visualizer and whiteboard modes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Controls;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.ViewModels.NavigationBar;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        private void RemoveOneWhitePageEvent(object sender, RemoveOneWhitePageEventArg e)
        {
            // Both indexes are passed through unchanged; showIndex is read against the page list
            // after the removal.
            RemoveOneWhiteBorder(e.Index, e.ShowIndex);
        }

        private void SaveOneWhiteBorderEvent(object sender, SaveOneWhiteBorderEventArg e)
        {
            // Child position i is matched against e.Index. Every child counts toward the position,
            // including skipped non-Border children, so the index lines up with the grid order
            // used when pages are added.
            if (view != null)
            {
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {
                    var border = view.WhiteCanvasGrid.Children[i] as Border;
                    if (border == null)
                        continue;

                    if (border != null)
                    {
                        if (i == e.Index)
                        {
                            // An existing file at the target path ends the save without writing
                            // anything. An earlier export is never overwritten.
                            if (File.Exists(e.SavePath))
                            {
                                return;
                            }

                            // The page is captured at its laid-out pixel size at 96 DPI. At that
                            // DPI one device-independent unit equals one pixel, so an 800x600 page
                            // becomes an 800x600 PNG, and its ink and background come through as
                            // drawn.
                            var size = new Size(border.ActualWidth, border.ActualHeight);
                            var renderer1 = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);
                            renderer1.Render(border);

                            PngBitmapEncoder pngImage = new PngBitmapEncoder();
                            pngImage.Frames.Add(BitmapFrame.Create(renderer1));
                            using (Stream stream = File.Open(e.SavePath, FileMode.OpenOrCreate))
                            {
                                pngImage.Save(stream);
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Removes one page and then re-shows the page at showIndex, counted after the removal. For
        /// example, with pages 0, 1 and 2, removing index 1 and passing showIndex 1 shows the page
        /// that used to be at index 2. An index past the last child leaves the grid untouched.
        /// </summary>
        private void RemoveOneWhiteBorder(int index, int showIndex)
        {
            if (view != null && view.WhiteCanvasGrid.Children != null)
            {
                // The visible page takes the toolbar's current draw type, so the active tool
                // carries over to it.
                var userToolbarModel = ViewModelLocator.GetInstance().ToolBarViewModel;

                var whiteNum = view.WhiteCanvasGrid.Children.Count;
                if (index <= whiteNum - 1)
                {
                    view.WhiteCanvasGrid.Children.RemoveAt(index);

                    for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                    {
                        var border = view.WhiteCanvasGrid.Children[i] as Border;
                        if (border == null)
                            continue;

                        var customInk = border.Child as CustomInkCanvas;
                        if (customInk != null)
                        {
                            // Only Borders whose child is a CustomInkCanvas have their visibility
                            // changed. Any other child keeps its current state.
                            if (i == showIndex)
                            {
                                border.Visibility = Visibility.Visible;

                                customInk.DrawType = userToolbarModel.ToolBarParameter.DrawType;
                                customInk.SetDrawTypeParameter(userToolbarModel.ToolBarParameter.DrawType);

                                // A VisualBrush background is a patterned page, which gets a white
                                // grid behind it. A plain brush background lets the grid stay
                                // transparent.
                                if (customInk.Background is VisualBrush)
                                {
                                    CanvasGridBackground = Brushes.White;
                                }
                                else
                                {
                                    CanvasGridBackground = Brushes.Transparent;
                                }
                            }
                            else
                            {
                                border.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Switches the visible page to e.Index and applies the toolbar's draw type to it. Every
        /// other page is collapsed and its lasso selection hidden, so a selection left on a hidden
        /// page does not linger.
        /// </summary>
        private void WhitePageChangedEvent(object sender, WhitePageChangedEventArg e)
        {
            if (view != null)
            {
                var userToolbarModel = ViewModelLocator.GetInstance().ToolBarViewModel;
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {
                    var border = view.WhiteCanvasGrid.Children[i] as Border;
                    if (border == null)
                        continue;

                    var customInk = border.Child as CustomInkCanvas;
                    if (customInk != null)
                    {
                        if (i == e.Index)
                        {
                            border.Visibility = Visibility.Visible;

                            customInk.DrawType = userToolbarModel.ToolBarParameter.DrawType;
                            customInk.SetDrawTypeParameter(userToolbarModel.ToolBarParameter.DrawType);

                            if (customInk.Background is VisualBrush)
                            {
                                CanvasGridBackground = Brushes.White;
                            }
                            else
                            {
                                CanvasGridBackground = Brushes.Transparent;
                            }
                        }
                        else
                        {
                            border.Visibility = Visibility.Collapsed;
                            customInk.HideLasso();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A new page is added first, so the loop already sees it when it shows e.CurPage. The
        /// background rule is then taken from the new page's brush in e.WhiteBackColor, not from
        /// the page being shown.
        /// </summary>
        private void AddOneWhitePageEvent(object sender, AddOneWhitePageEventArg e)
        {
            AddOneCanvas(e.WhiteBackColor);
            if (view != null)
            {
                for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                {
                    var border = view.WhiteCanvasGrid.Children[i] as Border;
                    if (border == null)
                        continue;

                    var customInk = border.Child as CustomInkCanvas;
                    if (customInk != null)
                    {
                        if (i == e.CurPage)
                        {
                            border.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            border.Visibility = Visibility.Collapsed;
                            customInk.HideLasso();
                        }
                    }
                }

                if (e.WhiteBackColor is VisualBrush)
                {
                    CanvasGridBackground = Brushes.White;
                }
                else
                {
                    CanvasGridBackground = Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// 选择设备
        /// </summary>
        public MainDevice GetSelectedDev()
        {
            // With no visualizer models this returns null even when devices exist. Otherwise the
            // explicitly selected device wins, falling back to the first device in the list or
            // null if the list is empty.
            if (VisualizerModels != null && VisualizerModels.Count > 0)
            {
                if (DeviceListOps.Instance.CurSelectedDevice != null)
                {
                    return DeviceListOps.Instance.CurSelectedDevice;
                }
                return DeviceListOps.Instance.DeviceList.FirstOrDefault();

            }
            return null;
        }

        public double GetSubCameraTopx()
        {
            // With no picture-in-picture camera the sub-camera position reads as 0.
            if (PIPCamera != null)
            {
                return PIPCamera.SubCameraTopX;
            }
            return 0;
        }

        public double GetSubCameraTopY()
        {
            if (PIPCamera != null)
            {
                return PIPCamera.SubCameraTopY;
            }
            return 0;
        }

        /// <summary>
        /// Runs before a capture. Only the first call opens the folder panel, and it shows the
        /// toolbar only for image capture or recording. isFirstClick is cleared afterwards, so
        /// later calls skip that step.
        /// </summary>
        public void PreCapture()
        {
            if (isFirstClick)
            {
                IsShowFolderChecked = true;
                if (CurrentCaptureType == CaptureType.ImageCapture || CurrentCaptureType == CaptureType.Record)
                    IsShowToolBar = true;
            }

            isFirstClick = false;

            var deviceListOps = DeviceListOps.Instance;
            // Outside split screen the device comes from GetSelectedDev and may be null.
            if (!isSplitScreen)
            {
                deviceListOps.CurSelectedDevice = GetSelectedDev();
                return;
            }

            var visualizerModel = GetSelectedItem();
            // In split screen the selected cell's Key indexes DeviceList directly. A missing cell,
            // a negative key or a key past the end falls back to the first device. For example,
            // Key 2 with two devices gives 3 > 2, so device 0 is used.
            if (visualizerModel == null || visualizerModel.Key < 0 || deviceListOps.DeviceList == null
                || visualizerModel.Key + 1 > deviceListOps.DeviceList.Count)
            {
                deviceListOps.CurSelectedDevice = deviceListOps.DeviceList?.FirstOrDefault();
                return;
            }

            deviceListOps.CurSelectedDevice = deviceListOps.DeviceList[visualizerModel.Key];
        }

        /// <summary>
        /// Desk mode hides the whiteboard frame and folder panel and fades every page background to
        /// opacity 0.01. The pages become nearly see-through while keeping a brush.
        /// </summary>
        private void SetDeskModel()
        {
            isDeskModel = true;
            if (view != null)
            {
                view.WhiteBorder.Visibility = Visibility.Collapsed;
                view.RightFolderGrid.Visibility = Visibility.Collapsed;

                foreach (var item in view.WhiteCanvasGrid.Children)
                {
                    var border = item as Border;
                    if (border == null)
                        continue;

                    // This changes the page's own brush object, not a copy, so the later
                    // WhiteBorder state has to set Opacity back to 1.
                    border.Background.Opacity = 0.01;
                    if (border.Background is VisualBrush)
                    {
                        // For a patterned page the grid background becomes a white brush at the
                        // same 0.01 opacity instead of solid white, so the desk stays visible
                        // behind it.
                        SolidColorBrush brush = new SolidColorBrush();
                        brush.Opacity = 0.01;
                        brush.Color = Colors.White;

                        CanvasGridBackground = brush;
                    }
                }
            }

        }

        /// <summary>
        /// Annotation and Mouse both enter desk mode. Mouse also hides the canvases and sets page
        /// backgrounds to fully transparent. WhiteBorder leaves desk mode and restores the opaque
        /// pages.
        /// </summary>
        private void WBPanelStateChangedEvent(object sender, WBPanelStateChangedEventArg e)
        {
            switch (e.State)
            {
                case WhiteBorderStateEnum.Annotation:
                    WhiteCanvasVisible = Visibility.Visible;
                    MainGridBackground = Brushes.Transparent;
                    SetDeskModel();
                    break;
                case WhiteBorderStateEnum.Mouse:
                    WhiteCanvasVisible = Visibility.Collapsed;
                    MainGridBackground = Brushes.Transparent;
                    SetDeskModel();


                    // This runs after SetDeskModel, so it overrides the near-white brush
                    // SetDeskModel may have just assigned, and the final grid background is
                    // transparent.
                    if (view != null)
                    {
                        foreach (var item in view.WhiteCanvasGrid.Children)
                        {
                            var border = item as Border;
                            var customInkCanvas = border.Child as CustomInkCanvas;
                            // Every child is treated as a Border holding a CustomInkCanvas here,
                            // with no type check.
                            border.Background.Opacity = 0;
                            customInkCanvas.HideLasso();
                        }


                        CanvasGridBackground = Brushes.Transparent;
                    }
                    break;
                case WhiteBorderStateEnum.WhiteBorder:
                    WhiteCanvasVisible = Visibility.Visible;
                    isDeskModel = false;

                    if (view != null)
                    {
                        // Near-black at 0.01 opacity keeps a brush on the main grid without
                        // visibly darkening the screen.
                        MainGridBackground = new SolidColorBrush
                        {
                            Color = Colors.Black,
                            Opacity = 0.01
                        };

                        view.WhiteBorder.Visibility = Visibility.Visible;
                        view.RightFolderGrid.Visibility = Visibility.Visible;

                        // Reset first, so the grid ends transparent when no page is visible. With
                        // several visible pages, the last one in child order decides.
                        CanvasGridBackground = Brushes.Transparent;
                        foreach (var item in view.WhiteCanvasGrid.Children)
                        {
                            var border = item as Border;
                            if (border == null)
                                continue;

                            border.Background.Opacity = 1;
                            // The visible child decides CanvasGridBackground. It is white only if
                            // that child uses a VisualBrush.
                            if (border.Visibility == Visibility.Visible && border.Background is VisualBrush)
                            {
                                CanvasGridBackground = Brushes.White;
                            }
                            else if (border.Visibility == Visibility.Visible)
                            {
                                CanvasGridBackground = Brushes.Transparent;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void FolderStateEvent(object sender, FolderStateEventArg e)
        {
            // IsShowFolderChecked is set whatever e.IsShow is. Only the inner folder grid's
            // visibility depends on it.
            if (e.IsShow && view != null)
                view.InnerSHFolderGrid.Visibility = Visibility.Visible;
            IsShowFolderChecked = true;
        }

        private void DeviceStateChangedEvent(object sender, DeviceStateChangedEventArg e)
        {
            var deviceListOps = DeviceListOps.Instance;

            // The show or hide notice is published with the same value stored in IsVideoShowing.
            if (e.IsVideoShow)
            {
                EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg()
                {
                    IsShow = true
                });
                IsVideoShowing = true;
            }
            else
            {
                IsVideoShowing = false;
                EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg()
                {
                    IsShow = false
                });
            }

            // The selected device's key is read before the models are cleared and is used to
            // rebuild them. With no selection, key 0 is used.
            var curSelectedKey = 0;
            if (deviceListOps.CurSelectedDevice != null)
                curSelectedKey = deviceListOps.CurSelectedDevice.CurrentDevice.Key;

            // Old models are disposed before new data is created, then the normal single preview
            // is entered and its first sub-item becomes current.
            ClearAllModes();
            AerialModel.FrameSource = null;
            CreateData(deviceListOps, curSelectedKey);

            IntoPreviewNormal(deviceListOps, curSelectedKey);
            CurVisualModel = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();

            // MainDevices is rebuilt from scratch in DeviceList order, one entry per device.
            MainDevices.Clear();

            foreach (var item in deviceListOps.DeviceList)
            {
                MainDevices.Add(item.CurrentDevice);
            }

            var renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            renderSvc.AddPreview(GetOpenKeys(), VisualPreviewEnum.Normal);
            // A USB device change while recording triggers the resolution switch with true. The
            // navigation handler calls the same switch with false when leaving the visualizer.
            if (e.DevieState == DevieStateEnum.USB && this.CurrentCaptureType == CaptureType.Record)
            {
                SwitchResolutons(true);
            }
        }

        private void WhiteBorderColorChangedEvent(object arg1, WhiteBorderColorChangedEventArg arg2)
        {
        }

        /// <summary>
        /// Disposes every sub-item before its parent and clears each sub-list, then empties the
        /// top-level collection. An empty or null collection returns immediately.
        /// </summary>
        private void ClearAllModes()
        {
            if (VisualizerModels == null || !(VisualizerModels.Count > 0)) return;


            for (var i = 0; i < VisualizerModels.Count; i++)
            {
                var visualizerModel = VisualizerModels[i];
                if (visualizerModel.SubItems != null)
                {
                    for (var j = 0; j < visualizerModel.SubItems.Count; j++)
                    {
                        var visualizerModel1 = visualizerModel.SubItems[j];
                        visualizerModel1.Dispose();
                    }

                    visualizerModel.SubItems.Clear();
                }

                visualizerModel.Dispose();
            }

            VisualizerModels.Clear();
        }

        private void SplitSreenHVChangedEvent(object sender, SplitSreenHVChangedEventArg e)
        {
            // The variable holds the target layout: each split type maps to its partner
            // orientation or its same/unequal counterpart. From Normal it keeps its initial
            // LeftRightSplit, so that case ends as a one-row, two-column layout.
            var oldPvType = VisualPreviewEnum.LeftRightSplit;
            switch (PreviewType)
            {
                case VisualPreviewEnum.Normal:
                    break;
                case VisualPreviewEnum.LeftRightSplit:
                    oldPvType = VisualPreviewEnum.TopBottomSplit;
                    break;
                case VisualPreviewEnum.TopBottomSplit:
                    oldPvType = VisualPreviewEnum.LeftRightSplit;
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    oldPvType = VisualPreviewEnum.UnSameThreeSplit;
                    break;
                case VisualPreviewEnum.UnSameThreeSplit:
                    oldPvType = VisualPreviewEnum.SameThreeSplit;
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    oldPvType = VisualPreviewEnum.UnSameFourSplit;
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    oldPvType = VisualPreviewEnum.SameFourSplit;
                    break;
                default:
                    break;
            }

            // Per-model restrictions on the preview models are lifted before the rebuild, and the
            // title bar size buttons are re-enabled.
            var visMainModel = GetTmps();
            if (visMainModel != null && visMainModel.Count > 0)
            {
                foreach (var model in visMainModel)
                {
                    model.IsOneToOne = false;
                    model.IsFreenZeenVideo = false;
                    model.CameraSetEnabled = true;
                    model.ResolutionEnabled = true;
                    model.IsDisableRotateSet = false;
                    model.IsSoftZoomDisabled = false;
                }
            }

            var titleBarViewModel = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.TitleBarViewModel;
            if (titleBarViewModel != null)
            {
                titleBarViewModel.MaxSizeDisabled = false;
                titleBarViewModel.MinSizeDisabled = false;
                titleBarViewModel.NormalSizeDisabled = false;
            }

            ClearAllModes();

            // Each target layout sets the grid's Row and Col. Equal splits are rebuilt with
            // UpdateToSameScreenType and unequal ones with UpdateToUnSameScreenType, using the
            // models gathered before the clear.
            switch (oldPvType)
            {
                case VisualPreviewEnum.LeftRightSplit:
                    Row = 1;
                    Col = 2;
                    UpdateToSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.TopBottomSplit:
                    Row = 2;
                    Col = 1;
                    UpdateToSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    Row = 1;
                    Col = 3;
                    UpdateToSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.UnSameThreeSplit:
                    Row = 1;
                    Col = 2;
                    UpdateToUnSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    Row = 2;
                    Col = 2;
                    UpdateToSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    Row = 2;
                    Col = 1;
                    UpdateToUnSameScreenType(visMainModel);
                    break;
                case VisualPreviewEnum.Normal:
                    Row = 1;
                    Col = 1;
                    AddOneMainFrame();
                    break;
            }

            // PreviewType changes only after the rebuild. The switch above read the old value to
            // choose the target.
            PreviewType = oldPvType;
            SetMenuBackImage();
            SetSelectedDevice(DeviceListOps.Instance);

            // The render service is told about the new layout with the keys that are now open.
            var renderSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            renderSvc.AddPreview(GetOpenKeys(), oldPvType);
        }

        private void SplitGridNumChangedEvent(object sender, SplitGridNumChangedEventArg e)
        {
            if (e.IsOpen)
            {
                // Index 1 gives two rows in one column and index 2 gives one row in two columns.
                // Any other index uses a square grid of the truncated root of e.Num, so 9 gives
                // 3x3 and 8 gives 2x2.
                if (e.Index == 1)
                {
                    SplitLineRows = 2;
                    SplitLineCols = 1;
                }
                else if (e.Index == 2)
                {
                    SplitLineCols = 2;
                    SplitLineRows = 1;
                }
                else
                {
                    SplitLineRows = (int)Math.Sqrt(e.Num);
                    SplitLineCols = (int)Math.Sqrt(e.Num);
                }

                // SplitLineModels gets one empty placeholder per cell; the count comes from e.Num,
                // not from rows times columns.
                SplitLineModels.Clear();
                for (int i = 0; i < e.Num; i++)
                {
                    SplitLineModels.Add("");
                }
            }
            else
            {
                SplitLineModels.Clear();
            }
        }

        /// <summary>
        /// The toolbar flag is cleared and a closed notice is published with a null sender. The
        /// argument is not read.
        /// </summary>
        public void CloseMagifer(object e)
        {
            var userToolbarModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            userToolbarModel.ToolBarParameter.IsOpenMagnifier = false;
            EventAggregator<MagnifierEventArg>.Instance.Publish(null, new MagnifierEventArg()
            {
                IsOpen = false,
            });
        }

        private void VPNavigationSelectedChanged(object sender, VPNavigationSelectedChangedArg e)
        {
            var userToolbarModel = ViewModelLocator.GetInstance().ToolBarViewModel;
            var commonMainViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;

            VisualizerNavigationViewModel navigationViewModel = commonMainViewModel.VisualMainViewModel.NavigationViewModel;

            switch (e.NavigationEnum)
            {
                // Split screen turns aerial mode off for the current model, hides the PIP camera
                // and the PIP button, and publishes the grid-line split notice.
                case VPNavigationEnum.SplitScreen:
                    SetAerialStatus(false, CurVisualModel.Key);
                    this.isSplitScreen = true;
                    this.IsWhiteBorder = false;
                    this.XPopIsStaysOpen = true;
                    this.AreaCaptureVisible = Visibility.Collapsed;

                    this.SplitGirdVisible = Visibility.Collapsed;
                    this.CustomInkCanvasVisibility = Visibility.Visible;
                    view.SHToolBarGrid.Visibility = Visibility.Visible;
                    view.InnerSHFolderGrid.Visibility = Visibility.Visible;
                    this.WhiteCanvasVisible = Visibility.Collapsed;

                    view.LoadingControl.Visibility = Visibility.Visible;
                    MainGridBackground = new SolidColorBrush
                    {
                        Color = Colors.Black,
                        Opacity = 0.01
                    };
                    if (PIPCamera != null)
                        PIPCamera.IsSubCameraVisible = false; //是否显示子摄像头

                    userToolbarModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                    // The PIP state is saved only when leaving the visualizer. Going from split
                    // screen to whiteboard keeps the earlier saved value.
                    if (e.PreNavigationEum == VPNavigationEnum.Visualizer)
                    {
                        preSubDevState = userToolbarModel.ToolBarParameter.IsOpenPIP;
                    }

                    userToolbarModel.ToolBarParameter.IsOpenPIP = false;

                    //通知开启网格线分屏
                    EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(this, new SplitStatusChangedEventArg()
                    {
                        IsOpen = true,
                    });

                    userToolbarModel.ToolBtnVisible = Visibility.Collapsed;

                    userToolbarModel.ToolBarParameter.IsMoveChecked = true;
                    userToolbarModel.ToolBarParameter.SplitGirdVisible = Visibility.Collapsed;
                    userToolbarModel.SetMoveModel();
                    HideWhiteBorderCanvas();

                    navigationViewModel.FullViusalVisible = Visibility.Visible;
                    navigationViewModel.MalCaptureVisible = Visibility.Collapsed;

                    // Switching capture, resolution, hand detection and handwriting off here
                    // matches the same steps in the whiteboard branch.
                    SwitchToNormalCapture();
                    SwitchResolutons(false);
                    SoltaRix.Services.VisualizerNavigation.HandDetectSvc.Instance.StopDectect();
                    SoltaRix.ViewModels.VideoManager.DeviceListOps.Instance.SetHandWrite(false);
                    this.isDisableSoftMove = false;
                    this.SetBtnSoftPTZDisable(false);

                    break;
                case VPNavigationEnum.Visualizer:
                    this.isSplitScreen = false;

                    this.IsWhiteBorder = false;
                    this.XPopIsStaysOpen = true;
                    this.AreaCaptureVisible = Visibility.Collapsed;

                    this.SplitGirdVisible = Visibility.Visible;
                    this.CustomInkCanvasVisibility = Visibility.Visible;

                    view.SHToolBarGrid.Visibility = Visibility.Visible;
                    view.InnerSHFolderGrid.Visibility = Visibility.Visible;
                    this.WhiteCanvasVisible = Visibility.Collapsed;

                    view.LoadingControl.Visibility = Visibility.Visible;
                    MainGridBackground = new SolidColorBrush
                    {
                        Color = Colors.Black,
                        Opacity = 0.01
                    };

                    //取消分屏
                    EventAggregator<SplitStatusChangedEventArg>.Instance.Publish(this, new SplitStatusChangedEventArg()
                    {
                        IsOpen = false,
                    });

                    userToolbarModel.ToolBtnVisible = Visibility.Visible;
                    // The PIP button returns only for USB with at least one non-HDMI device. PIP
                    // itself reopens only if it was on when the visualizer was last left.
                    if (App.DevieStateEnum == DevieStateEnum.USB)
                    {
                        var allDevice = DeviceListOps.Instance.DeviceList;
                        if (allDevice != null && allDevice.Any(o => o.CurrentDevice.DeviceType != DeviceTypeEnum.HDMI))
                        {
                            userToolbarModel.ToolBarParameter.PIPBtnVisible = Visibility.Visible;
                            if (preSubDevState)
                            {
                                userToolbarModel.ToolBarParameter.IsOpenPIP = true;
                            }
                        }
                    }
                    else
                    {
                        userToolbarModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                    }
                    userToolbarModel.ToolBarParameter.IsVisualSplitChecked = false;
                    userToolbarModel.SwitchToolVisible = App.SoftwareModel.IsHideSwitchTool == 1
                        ? Visibility.Collapsed
                        : Visibility.Visible;
                    userToolbarModel.ToolBarParameter.SplitGirdVisible = Visibility.Visible;
                    userToolbarModel.ToolBarParameter.IsMoveChecked = true;
                    userToolbarModel.SetMoveModel();

                    view.CustomInkCanvas.SetDrawTypeParameter(this.DrawType);
                    HideWhiteBorderCanvas();

                    // The current model is reset to the first sub-item before SetAerialStatus
                    // reads its Key. isOpmationSize is set first.
                    VisualizerModel firstModel = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();
                    CurVisualModel = firstModel;

                    isOpmationSize = true;
                    SetAerialStatus(!AerialModel.IsDisableAerial, CurVisualModel.Key);

                    navigationViewModel.FullViusalVisible = Visibility.Collapsed;
                    navigationViewModel.MalCaptureVisible = Visibility.Visible;

                    // The capture mode the user had in the visualizer is applied again.
                    SetCaptureType(this.CurrentCaptureType);
                    break;
                // Whiteboard mode turns off the visualizer features, stores the PIP state,
                // switches the toolbar to the pen, and disposes the preview models through
                // ClearAllModes.
                case VPNavigationEnum.Whiteboard:
                    navigationViewModel.FullViusalVisible = Visibility.Collapsed;
                    navigationViewModel.MalCaptureVisible = Visibility.Collapsed;

                    SwitchToNormalCapture();
                    SwitchResolutons(false);
                    SoltaRix.Services.VisualizerNavigation.HandDetectSvc.Instance.StopDectect();
                    SoltaRix.ViewModels.VideoManager.DeviceListOps.Instance.SetHandWrite(false);
                    this.isDisableSoftMove = false;

                    SetAerialStatus(false, CurVisualModel.Key);
                    this.isSplitScreen = false;

                    this.IsWhiteBorder = true;
                    this.XPopIsStaysOpen = false;
                    this.SplitGirdVisible = Visibility.Collapsed;
                    this.CustomInkCanvasVisibility = Visibility.Collapsed;
                    view.SHToolBarGrid.Visibility = Visibility.Collapsed;
                    this.WhiteCanvasVisible = Visibility.Visible;

                    view.LoadingControl.Visibility = Visibility.Collapsed;
                    userToolbarModel.ToolBtnVisible = Visibility.Collapsed;
                    userToolbarModel.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;

                    if (e.PreNavigationEum == VPNavigationEnum.Visualizer)
                    {
                        preSubDevState = userToolbarModel.ToolBarParameter.IsOpenPIP;
                    }

                    userToolbarModel.ToolBarParameter.IsOpenPIP = false;

                    userToolbarModel.ToolBarParameter.SplitGirdVisible = Visibility.Collapsed;
                    userToolbarModel.ToolBarParameter.IsPenChecked = true;
                    userToolbarModel.ToolBarParameter.IsCheckedMask = false;
                    userToolbarModel.ToolBarParameter.IsOpenMagnifier = false;

                    ClearAllModes();
                    userToolbarModel.SetPen();

                    view?.CustomInkCanvas.HideLasso();

                    if (view != null)
                    {
                        // The first visit with no pages creates one patterned page from the
                        // GridLineBack resource. The same brush is registered with the whiteboard
                        // panel model, so the panel list and the canvas grid both start with one
                        // page at index 0.
                        if (view.WhiteCanvasGrid.Children.Count <= 0)
                        {
                            var commonViewModel = ViewModelLocator.GetInstance().CommonMainViewModel;
                            VisualBrush visualBrush = new VisualBrush();
                            Image image = new Image();
                            image.Stretch = Stretch.None;
                            image.Source = Application.Current.Resources["GridLineBack"] as ImageSource;
                            visualBrush.Visual = image;
                            AddOneCanvas(visualBrush);
                            if (commonViewModel != null)
                            {
                                WhiteBorderPanelViewModel whiteBorderPanelViewModel = commonViewModel.VisualMainViewModel.WhiteBorderPanelViewModel;
                                if (whiteBorderPanelViewModel != null)
                                {
                                    whiteBorderPanelViewModel.AddOneWhiteBorderModel(visualBrush);
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Clears the lasso selection on every whiteboard page while leaving the pages and their
        /// visibility as they are.
        /// </summary>
        private void HideWhiteBorderCanvas()
        {
            if (view != null)
            {
                foreach (var item in view.WhiteCanvasGrid.Children)
                {
                    var border = item as Border;
                    if (border != null)
                    {
                        if (border.Child is CustomInkCanvas)
                        {
                            var customInkCanvas = border.Child as CustomInkCanvas;
                            customInkCanvas.HideLasso();
                        }
                    }
                }
            }
        }
    }
}
