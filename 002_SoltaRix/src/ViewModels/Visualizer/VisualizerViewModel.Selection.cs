/*
 * Handles the visualizer's selection-side events: toggling the picture-in-picture sub camera,
 * dropping selected folder images onto the whiteboard or into split-screen slots, single-selecting
 * a sub item and syncing the status bar device, and mapping toolbar draw settings into drawing
 * state. A drop runs MouseUpForDarg, which collects, filters and queues image paths, then
 * DropImage, then AddItems, which fills empty slots, appends new slots through AddItemsForNormal
 * and reports the open keys to the render service. VisualizerModels is a list of container models
 * whose SubItems hold the actual image or video entries, and the layout fields PreviewType, Row
 * and Col are rewritten to match the slot count. Paths are consumed from the queue with Dequeue,
 * so every count taken after a fill step reflects only the images still waiting. Navigation into
 * or out of the visualizer switches the device list between list and normal modes through
 * SwitchDeviceListModelSvc.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using SoltaRix.Controls;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.NavigationBar;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Navigation;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.ViewModels.Visualizer
{
    /// <summary>
    /// 可视化设计
    /// </summary>
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region 事件

        /// <summary>
        /// PIP改变事件
        /// </summary>
        /// <param name="arg1"></param>
        /// <param name="arg2"></param>
        private void PIPChangedEvent(object arg1, PIPChangedEventArg arg2)
        {
            // Set below to the device-list entry for the PIP camera's key; stays null if no
            // non-main entry has that key or the list is null.
            MainDevice subDevice;
            // Without a usable sub device (missing, or no name or VID), the sub camera list is
            // reloaded and the first non-main device is adopted; if there is none, PIP is hidden
            // and nothing is opened or closed.
            if (PIPCamera.CurSubDevice == null || string.IsNullOrEmpty(PIPCamera.CurSubDevice.DeviceName) || string.IsNullOrEmpty(PIPCamera.CurSubDevice.VID))
            {
                LoadSubCameras();
                var curSubDevice = DeviceListOps.Instance.DeviceList?.Where(o => o.CurrentDevice.DeviceType != DeviceTypeEnum.Main)?.FirstOrDefault();
                if (curSubDevice != null)
                {
                    PIPCamera.CurSubDevice = curSubDevice.CurrentDevice;
                }
                else
                {
                    PIPCamera.IsSubCameraVisible = false;
                    return;
                }
            }
            // Resolves the live device object for the chosen sub device by key, excluding main
            // devices so PIP never drives the main camera.
            subDevice = DeviceListOps.Instance.DeviceList?.Where(o => o.CurrentDevice.Key == PIPCamera.CurSubDevice.Key)?.FirstOrDefault(o => o.CurrentDevice.DeviceType != DeviceTypeEnum.Main);
            // Opening turns on RGB drawing for the device before opening it at 640x480, then shows
            // the PIP overlay; a vanished device aborts silently with the overlay unchanged.
            if (arg2.IsOpen)
            {
                if (subDevice == null)
                    return;
                DeviceListOps.Instance.SetRGBDrawStatus(subDevice.CurrentDevice.Key, true);
                var isOpen = subDevice.OpenCamera(640, 480, 0);
                LogHelper.LogInfo("PIP to open camera");
                PIPCamera.IsSubCameraVisible = true;
            }
            else
            {
                // Closing always hides the overlay first; if the device has disappeared, the
                // chosen sub device and its last frame are cleared so the next open goes through
                // the reselection above.
                PIPCamera.IsSubCameraVisible = false;
                if (subDevice == null)
                {
                    PIPCamera.CurSubDevice = null;
                    PIPCamera.SubCameraFrame = null;
                }
                else
                {
                    // The camera is stopped only when the current visual model is not on the same
                    // key, so a device that is also shown in the main view keeps streaming; the
                    // frame is cleared either way.
                    if (this.CurVisualModel.Key != subDevice.CurrentDevice.Key)
                    {
                        subDevice.CloseCamera();
                        DeviceListOps.Instance.SetRGBDrawStatus(subDevice.CurrentDevice.Key, false);
                    }
                    PIPCamera.SubCameraFrame = null;
                }
            }
        }

        /// <summary>
        /// 拖动放开事件
        /// </summary>
        /// <param name="parameter"></param>
        public void MouseUpForDarg(EventCommandParameter parameter)
        {
            // Acts only when a mouse-down was recorded, and clears that flag at once so a second
            // mouse-up cannot drop the same selection twice.
            if (!ViewModelLocator.GetInstance().CommonMainViewModel.IsMouseDown)
                return;
            ViewModelLocator.GetInstance().CommonMainViewModel.IsMouseDown = false;
            TitleBarViewModel titleBar = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.TitleBarViewModel;
            if (titleBar != null)
            {
                // Size buttons on the title bar are re-enabled when a drag ends, whatever happens
                // with the drop.
                titleBar.NormalSizeDisabled = false;
                titleBar.MinSizeDisabled = false;
                titleBar.MaxSizeDisabled = false;
            }
            FolderViewModel folderViewModel = ViewModelLocator.GetInstance().FolderViewModel;
            Queue<string> paths = new Queue<string>();
            bool isExit = false;
            // A single selected non-image file rejects the whole drop with a warning, before any
            // path is queued.
            if (folderViewModel.FileCollection.Any(x => x.IsSelected && !x.IsImage))
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_OnlyAllowDragPicture"]);
                return;
            }
            var details = folderViewModel.FileCollection.Where(x => x.IsSelected);
            // Selected images already present in a slot are skipped and only flag a warning; the
            // rest are still queued, so a mixed selection adds just the new images.
            foreach (var item in details)
            {
                if (item.IsImage)
                {
                    if (IsHasImagePath(item.Path))
                    {
                        isExit = true;
                    }
                    else
                        paths.Enqueue(item.Path);
                }
            }
            if (isExit)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_RepeatInsert"]);
            }
            // A queued file that no longer exists on disk cancels the entire drop with no images
            // added, even if other paths are valid.
            foreach (var path in paths)
            {
                if (!File.Exists(path))
                {
                    ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_FileNoExists"]);
                    return;
                }
            }
            // Reached even when every selection was a duplicate; DropImage then gets an empty
            // queue and only refreshes toolbar state.
            DropImage(paths);
        }

        /// <summary>
        /// 拖动图片
        /// </summary>
        public void DropImage(Queue<string> imagePaths)
        {
            // Whiteboard mode places the image on each visible ink canvas; otherwise the images
            // become preview slots.
            if (IsWhiteBorder)
            {
                if (view != null && imagePaths.Count > 0)
                {
                    for (int i = 0; i < view.WhiteCanvasGrid.Children.Count; i++)
                    {
                        // Only Border children wrapping a CustomInkCanvas are considered, and both
                        // the border and the canvas must be visible.
                        if (!(this.view.WhiteCanvasGrid.Children[i] is Border childB))
                            continue;
                        if ((childB.Child is CustomInkCanvas bda) && bda.Visibility == Visibility.Visible && childB.Visibility == System.Windows.Visibility.Visible)
                        {
                            // Only the first queued path is read and nothing is dequeued, so every
                            // matching canvas receives that same image.
                            BitmapImage img = new BitmapImage();
                            img.BeginInit();
                            // OnLoad decodes the whole stream during EndInit, which lets the using
                            // block dispose the MemoryStream right afterwards; Freeze makes the
                            // bitmap immutable and shareable across threads.
                            img.CacheOption = BitmapCacheOption.OnLoad;
                            using (Stream stream = new MemoryStream(File.ReadAllBytes(imagePaths.FirstOrDefault())))
                            {

                                img.StreamSource = stream;
                                img.EndInit();
                                img.Freeze();
                            }
                            double w = 0d, h = 0d;
                            // Images wider than 400 units are scaled to width 400 with the aspect
                            // ratio kept, for example 800x600 becomes 400x300 and 1000x250 becomes
                            // 400x100; narrower images keep their own size. Width and Height here
                            // are WPF device-independent units.
                            if (img.Width > 400)
                            {
                                w = 400; h = 400 * img.Height / img.Width;
                            }
                            else
                            {
                                w = img.Width; h = img.Height;
                            }
                            ImageGrid image = new ImageGrid();
                            // The image is placed at the current mouse position relative to the
                            // canvas, with its display size plus its source size passed
                            // separately.
                            bda.AddImage(image, img, w, h, img.Width, img.Height, Mouse.GetPosition(bda), 0d);

                            // The toolbar is switched to the select tool and the new image is
                            // selected, so it can be moved or resized straight away.
                            ViewModelLocator.GetInstance().ToolBarViewModel.SetSelectType();
                            bda.SetSelectElement(image);
                        }
                    }
                }
            }
            else
            {
                if (imagePaths.Count > 0)
                {
                    // Hiding the PIP overlay goes with adding slots, since the preview is now
                    // showing images.
                    AddItems(imagePaths);
                    PIPCamera.IsSubCameraVisible = false;
                }
                ToolBarViewModel toolBar = ViewModelLocator.GetInstance().ToolBarViewModel;
                // For any layout other than the normal single view the split-screen toggle is
                // shown as checked; PIP is turned off either way.
                if (!IsNormalType)
                    toolBar.ToolBarParameter.IsVisualSplitChecked = true;
                toolBar.ToolBarParameter.IsOpenPIP = false;
                SetMenuBackImage();
                // With at least one slot present, whiteboard mode is left and the PIP button is
                // hidden.
                if (VisualizerModels.Count > 0)
                {
                    IsWhiteBorder = false;
                    toolBar.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                    ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.TitleBarViewModel.NVIndex = 1;
                }
            }
        }

        /// <summary>
        /// Matches paths exactly with case-sensitive string equality over every sub item that is
        /// not video, so "C:\a.png" and "c:\a.png" count as different images.
        /// </summary>
        public bool IsHasImagePath(string path)
        {
            foreach (var model in this.VisualizerModels)
            {
                foreach (var item in model.SubItems)
                {
                    if (!item.IsVideoModel && !string.IsNullOrEmpty(item.ImagePath) && item.ImagePath == path)
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts sub items across all containers, treating a null SubItems as zero.
        /// </summary>
        private int GetSubItemCount()
        {
            int count = 0;
            foreach (var model in VisualizerModels)
            {
                if (model.SubItems != null && model.SubItems.Count > 0)
                {
                    foreach (var item in model.SubItems)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Non-normal layouts first reuse free slots: each sub item with no image path that is not
        /// video takes the next queued path; every other sub item gets its zoom, resolution, camera
        /// and rotate options re-enabled.
        /// </summary>
        private void AddItems(Queue<string> imagePaths)
        {
            if (PreviewType != VisualPreviewEnum.Normal)
            {
                foreach (var model in VisualizerModels)
                {
                    foreach (var item in model.SubItems)
                    {
                        if (string.IsNullOrEmpty(item.ImagePath) && !item.IsVideoModel)
                        {
                            if (imagePaths.Count > 0)
                            {
                                var path = imagePaths.Dequeue();
                                var imageSize = FileHelper.GetImageSize(path);
                                item.OriginalWidth = imageSize.Width;
                                item.OriginalHeight = imageSize.Height;
                                item.ImagePath = path;
                                item.IsVideoModel = false;
                                item.IsOriginalSizeChanged = true;
                            }
                        }
                        else
                        {
                            item.IsFreenZeenVideo = false;
                            item.IsOneToOne = false;
                            item.ResolutionEnabled = true;
                            item.CameraSetEnabled = true;
                            item.IsSoftZoomDisabled = false;
                            item.IsDisableRotateSet = false;
                        }
                    }
                }
            }
            ToolBarViewModel toolBar = ViewModelLocator.GetInstance().ToolBarViewModel;
            // The sub item count includes slots just filled above, and pathCount counts only
            // images still queued, so newCount is the slot total needed after appending.
            var subItemCount = GetSubItemCount();
            var pathCount = imagePaths.Count;
            int newCount = subItemCount + pathCount;
            // For example, 3 existing sub items and 2 remaining paths give 5; if that exceeds
            // MaxScreenCount a warning is shown and nothing is appended, though free slots filled
            // above keep their images.
            if (newCount > MaxScreenCount)
            {
                ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"],
                    LanguageHelper.CurrentPackage["Key_OnlyFourSplitScreen"]);
                // The toolbar layout selector is reset to the unchanged current layout so it does
                // not show a rejected choice.
                toolBar.ToolBarParameter.LSVisualPreviewStyle = PreviewType;
                return;
            }
            VisualPreviewEnum type = PreviewType;
            if (pathCount > 0)
            {
                // When free slots absorbed every path, nothing is appended here, yet the toolbar
                // and render service below are still updated.
                switch (PreviewType)
                {
                    case VisualPreviewEnum.Normal:
                    case VisualPreviewEnum.LeftRightSplit:
                    case VisualPreviewEnum.TopBottomSplit:
                    case VisualPreviewEnum.SameThreeSplit:
                    case VisualPreviewEnum.SameFourSplit:
                        AddItemsForNormal(subItemCount, newCount, imagePaths);
                        break;
                    case VisualPreviewEnum.UnSameThreeSplit:
                        // A four-slot total turns the unequal three-way layout into an equal 2x2
                        // grid before the containers are rebuilt.
                        if (newCount == 4)
                        {
                            this.Row = 2;
                            this.Col = 2;
                            this.PreviewType = VisualPreviewEnum.SameFourSplit;
                        }
                        // Containers are rebuilt one per entry from GetTmps; only a single queued
                        // path is then dequeued and placed in one new container, so this branch
                        // adds at most one image per call.
                        var tmps = GetTmps();
                        VisualizerModels.Clear();
                        foreach (var tmp in tmps)
                        {
                            VisualizerModels.Add(CreateVisualizer(false));
                            VisualizerModels.LastOrDefault().SubItems.Add(tmp);
                        }
                        var path = imagePaths.Dequeue();
                        var size = FileHelper.GetImageSize(path);
                        VisualizerModels.Add(CreateVisualizer(false));

                        VisualizerModel model = CreateVisualizer(false);
                        model.IsVideoModel = false;
                        model.ImagePath = path;
                        model.OriginalWidth = size.Width;
                        model.OriginalHeight = size.Height;
                        model.IsOriginalSizeChanged = true;
                        VisualizerModels.LastOrDefault().SubItems.Add(model);
                        break;
                }
            }
            // Pushes the possibly changed layout back to the toolbar, then hands the open keys and
            // layout to the render service so the preview is redrawn.
            toolBar.ToolBarParameter.LSVisualPreviewStyle = PreviewType;
            IRenderVisulizerOptionSvc service = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            service.AddPreview(GetOpenKeys(), PreviewType);
        }
        private void AddItemsForNormal(int curCount, int count, Queue<string> imagePaths)
        {
            // The layout follows the final slot total: 2 gives 1x2 left-right, 3 gives 1x3, and 4
            // gives 2x2; any other total leaves Row, Col and PreviewType as they were.
            if (count == 2)
            {
                this.Row = 1;
                this.Col = 2;
                this.PreviewType = VisualPreviewEnum.LeftRightSplit;
            }
            else if (count == 3)
            {
                this.Row = 1;
                this.Col = 3;
                this.PreviewType = VisualPreviewEnum.SameThreeSplit;
            }
            else if (count == 4)
            {
                this.Row = 2;
                this.Col = 2;
                this.PreviewType = VisualPreviewEnum.SameFourSplit;
            }
            // Indexing from the sub item count relies on each existing container holding exactly
            // one sub item, so the container appended on pass i sits at index curCount + i. For
            // example, curCount 1 with 2 paths fills indices 1 and 2.
            int index = curCount - 1;
            // The count is captured before the loop because each Dequeue shrinks the queue;
            // looping on imagePaths.Count would stop halfway.
            int pathCount = imagePaths.Count;
            for (int i = 0; i < pathCount; i++)
            {
                var path = imagePaths.Dequeue();
                VisualizerModel model0 = CreateVisualizer(false);
                // Each new container gets a fresh SubItems collection before it is added, so the
                // indexed Add below always has a target.
                model0.SubItems = new ObservableCollection<VisualizerModel>();
                VisualizerModels.Add(model0);
                var size = FileHelper.GetImageSize(path);
                index++;
                VisualizerModel model = CreateVisualizer(false);
                model.IsVideoModel = false;
                model.ImagePath = path;
                model.OriginalWidth = size.Width;
                model.OriginalHeight = size.Height;
                model.IsOriginalSizeChanged = true;
                VisualizerModels[index].SubItems.Add(model);
            }

        }
        /// <summary>
        /// 图片被选后
        /// </summary>
        /// <param name="parameter"></param>
        private void OBDSelected(EventCommandParameter parameter)
        {
            // The command parameter carries a sub item's Uid; an empty value leaves the selection
            // unchanged.
            string key = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(key))
                return;
            // Gives single selection: the matching sub item is selected and every other sub item
            // in every container is cleared.
            foreach (var item in VisualizerModels)
            {
                foreach (var subItem in item.SubItems)
                {
                    if (subItem.Uid == key)
                    {
                        subItem.IsSelected = true;
                    }
                    else
                    {
                        subItem.IsSelected = false;
                    }
                }
            }
            // The status bar is synced only after the flags are updated, because SetSelectedDevice
            // reads the selected video sub item through GetKey.
            this.SetSelectedDevice(DeviceListOps.Instance);
            // In split-screen full-screen view with the folder panel hidden, the quit button is
            // pushed 75 units down.
            if (this.isSplitScreen && view != null && view.HideFolderBtn.IsChecked.Value && FullSreenUCVisibility == Visibility.Visible)
            {
                QuitBtnMargin = new Thickness(0, 75, 0, 0);
            }
        }

        /// <summary>
        /// 由可视化切到普通
        /// </summary>
        public void ReLoad(VideoManagerViewModel videoMange, NavigationSelectionChangedEventArgs e)
        {
            // Video is marked as not showing and listeners are told before the switch service is
            // asked to move the device list into list mode with the current toolbar parameters.
            IsVideoShowing = false;
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg() { IsShow = false });
            DeviceListOps ops = DeviceListOps.Instance;
            SwitchDeviceListModelSvc.Instance.WakeUp(new SwitchDeviceListModel()
            {
                ModelEnum = DeviceListModelEnum.ListModel,
                ToolBarParameter = e.ToolBarParameter
            });
        }

        private void SetToolBar(ToolBarViewModel toolbar)
        {
            // The PIP button shows only when devices exist, the app is not in the RecordFrm state,
            // and at least one non-main device is present.
            toolbar.InitVisualParam();
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                toolbar.IsVisualToolEnabled = true;
                if (App.DevieStateEnum == DevieStateEnum.RecordFrm)
                    toolbar.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                else
                {
                    var subDevice = DeviceListOps.Instance.DeviceList.Any(o => o.CurrentDevice.DeviceType != DeviceTypeEnum.Main);
                    if (subDevice)
                        toolbar.ToolBarParameter.PIPBtnVisible = Visibility.Visible;
                    else
                        toolbar.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                }
            }
            else
                toolbar.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
            // Split, mask and PIP toggles are always reset when the toolbar is prepared for the
            // visualizer.
            toolbar.ToolBarParameter.IsVisualSplitChecked = false;
            toolbar.ToolBarParameter.IsCheckedMask = false;
            toolbar.ToolBarParameter.IsOpenPIP = false;

            // Font sizes are built once: 67 entries from 6 to 72 inclusive. A saved weight outside
            // that range falls back to 36, and the current size is the entry equal to the saved
            // value, so a value with no matching entry leaves it null.
            if (toolbar.FontSizes == null || !(toolbar.FontSizes.Count > 0))
            {
                double w = LastSettingHelper.ReadValue<double>("Visualizer_InputWeight");
                if (w < 6 || w > 72)
                {
                    w = 36;
                }
                toolbar.FontSizes = new ObservableCollection<FontSizeModel>();
                for (int i = 6; i <= 72; i++)
                {
                    toolbar.FontSizes.Add(new FontSizeModel(i));
                }
                toolbar.ToolBarParameter.CurFontSize = toolbar.FontSizes.FirstOrDefault(o => o.SizeValue == w);
            }
        }

        /// <summary>
        /// 设置DrawType
        /// </summary>
        /// <param name="p"></param>
        private void SetDrawType(ToolBarParameterModel p)
        {
            // Editing is derived from the incoming type, so None, CallBack, Clear and FigTrans
            // still set IsCanvasEdit true while DrawType itself is remapped to Move below.
            this.IsCanvasEdit = p.DrawType != DrawTypeEnum.Move;
            switch (p.DrawType)
            {
                case Enums.DrawTypeEnum.Move:
                    this.DrawType = p.DrawType;
                    break;
                case Enums.DrawTypeEnum.Select:
                    this.DrawType = p.DrawType;
                    break;
                // Shape, line and arrow tools take the stroke width from the thickness and parse
                // the color string with ColorConverter, which throws on text it cannot read as a
                // color.
                case Enums.DrawTypeEnum.Rectangle:
                case Enums.DrawTypeEnum.SolidRect:
                case Enums.DrawTypeEnum.Triangle:
                case Enums.DrawTypeEnum.SolidTriangle:
                case Enums.DrawTypeEnum.Ellipse:
                case Enums.DrawTypeEnum.SolidEllipse:
                    this.DrawType = p.DrawType;
                    this.DrawWidth = (double)p.ThicknessValue;
                    this.DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
                    break;
                case Enums.DrawTypeEnum.StraightLine:
                case Enums.DrawTypeEnum.VirtualLine:
                case Enums.DrawTypeEnum.TwoDirectionArrow:
                    this.DrawType = p.DrawType;
                    this.DrawWidth = (double)p.ThicknessValue;
                    this.DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
                    break;
                case Enums.DrawTypeEnum.Arrow:
                    this.DrawType = p.DrawType;
                    this.DrawWidth = (double)p.ThicknessValue;
                    this.DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
                    break;
                // Pen tools also take the disappear time, so a disappearing stroke knows how long
                // to stay.
                case Enums.DrawTypeEnum.Pencil:
                case Enums.DrawTypeEnum.DisppearPen:
                case Enums.DrawTypeEnum.HighLighterPen:
                    this.DrawType = p.DrawType;
                    this.DrawWidth = (double)p.ThicknessValue;
                    this.DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
                    this.DisappearTime = p.CurDisappearinTime.TimeValue;
                    break;
                // Text input reuses DrawWidth to carry the font size rather than a stroke
                // thickness.
                case Enums.DrawTypeEnum.InputText:
                    this.DrawType = p.DrawType;
                    this.DrawWidth = (double)p.CurFontSize.SizeValue;
                    this.DrawColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString(p.ThickColor));
                    break;
                // The eraser sets only its own width and leaves the drawing color and width as
                // they were.
                case Enums.DrawTypeEnum.Eraser:
                    this.DrawType = p.DrawType;
                    this.EraserWidth = p.LastSettingEraserSize;
                    break;
                case Enums.DrawTypeEnum.None:
                case Enums.DrawTypeEnum.CallBack:
                case Enums.DrawTypeEnum.Clear:
                case Enums.DrawTypeEnum.FigTrans:
                    this.DrawType = DrawTypeEnum.Move;
                    break;
            }
            // Font settings are copied on every call, whatever the tool; the magnifier is only
            // ever made visible here, never hidden.
            this.CurFontFamily = p.CurFontFamily;
            this.IsFontBold = p.IsFontBold;
            this.IsFontItalics = p.IsFontItalics;
            this.IsFontUnderLine = p.IsFontUnderLine;
            if (p.IsOpenMagnifier)
            {
                this.MagnifierVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Binds the selected slot to a device by copying its key, VID and PID, capability
        /// visibilities and resolutions; with no selected slot or a null device it does nothing.
        /// </summary>
        public void SetSelectedFrame(int setKey, BaseDevice dv)
        {
            VisualizerModel selectedItem = GetSelectedItem();
            if (selectedItem != null && dv != null)
            {
                selectedItem.Key = setKey;
                selectedItem.IsVideoModel = true;
                selectedItem.DeviceVid = dv.CurrentDevice.VID;
                selectedItem.DevicePid = dv.CurrentDevice.PID;
                selectedItem.SDevie = dv.CurrentDevice;
                selectedItem.IsShowFous = dv.IsFocusAvailability;
                selectedItem.BrightnessVisible = dv.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                selectedItem.BackLightVisible = dv.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                selectedItem.LampVisible = dv.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                selectedItem.IsDeviceScale = dv.IsDeviceScale;
                // The video resolution list is used only for a single normal view recording from a
                // main device; every other case gets the still-capture resolutions.
                if (this.PreviewType == VisualPreviewEnum.Normal && this.CurrentCaptureType == CaptureType.Record && dv.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
                {
                    selectedItem.Resolutions = dv.VideoResolutionCollection;
                }
                else
                {
                    selectedItem.Resolutions = dv.ResolutionCollection;
                }
                selectedItem.CurResolution = dv.CurrentResolution;

            }
        }

        private VisualizerModel GetSelectedItem()
        {
            if (this.VisualizerModels != null)
            {
                // With exactly one container, its first sub item counts as selected whether or not
                // its IsSelected flag is set.
                if (this.VisualizerModels.Count == 1)
                    return this.VisualizerModels[0].SubItems?.FirstOrDefault();
                // Otherwise the first sub item flagged as selected, in container order, is
                // returned, or null if none is.
                foreach (var item in VisualizerModels)
                {
                    foreach (var subItem in item.SubItems)
                    {
                        if (subItem.IsSelected)
                        {
                            return subItem;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取Key
        /// </summary>
        /// <returns></returns>
        private int GetKey()
        {
            int key = -1;
            if (VisualizerModels != null)
            {
                foreach (var item in VisualizerModels)
                {
                    // The loop does not stop at a match, so if several video sub items were
                    // flagged the last one's key wins; selected image sub items are ignored,
                    // giving -1.
                    foreach (var subItem in item.SubItems)
                    {
                        if (subItem.IsSelected && subItem.IsVideoModel)
                        {
                            key = subItem.Key;
                        }
                    }
                }

            }
            return key;
        }
        /// <summary>
        /// 设置选中device
        /// </summary>
        /// <param name="ops"></param>
        private void SetSelectedDevice(DeviceListOps ops)
        {
            // A key of -1 means no video slot is selected, which the status bar shows as the
            // unselected-video state.
            int key = GetKey();
            StatusBarViewModel vm = ViewModelLocator.GetInstance().StatusBarViewModel;
            if (key >= 0)
            {
                var device = ops.DeviceList.Where(o => o.CurrentDevice.Key == key).FirstOrDefault();
                // The unselected flag is cleared even when no device has that key; the current
                // device then stays unchanged and only a log line is written.
                vm.IsUnSelectVideo = false;
                if (device != null)
                    vm.CurrentMainDevice = device;
                else
                    LogHelper.LogInfo("no device to set");
            }
            else
            {
                vm.IsUnSelectVideo = true;
            }
        }
        /// <summary>
        /// Y/N模式值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YNModelChangedEvent(object sender, YNModelChangedEventArg e)
        {
            try
            {
                VideoManagerViewModel v = ViewModelLocator.GetInstance().VideoManagerViewModel;
                if (e.ModelEnum == DeviceListModelEnum.ListModel)
                {
                    // Starts preview setup only for list mode: a background task waits 100 ms,
                    // then queues InitializePreview on the UI thread. Exceptions raised later
                    // inside the task or the queued action are not caught by this try block.
                    Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(100);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            InitializePreview();
                        }));
                    });
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("YNModelChangedEvent:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 进入普通模式
        /// </summary>
        /// <param name="videoManeger"></param>
        public void IntoNormal(VideoManagerViewModel videoManeger,ToolBarParameterModel p)
        {
            // Mirrors ReLoad but also hides the main device scene video and asks the switch
            // service for normal mode.
            IsVideoShowing = false;
            EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg() { IsShow = false });
            videoManeger.MainDeviceScene.IsVideoShow = false;
            SwitchDeviceListModelSvc.Instance.WakeUp(new SwitchDeviceListModel()
            {
                ModelEnum = DeviceListModelEnum.Normal,
                ToolBarParameter = p
            });
        }

        /// <summary>
        /// 导航改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NavigationSelectionChanged(object sender, NavigationSelectionChangedEventArgs e)
        {
            VideoManagerViewModel v = ViewModelLocator.GetInstance().VideoManagerViewModel;
            if (v != null)
            {
                // Entering the visualizer sets list mode, reloads and disables visual tools;
                // leaving it updates the view layout and returns to normal mode. In both cases
                // DeviceOpManager's mode is set before the switch is requested, and navigation
                // changes that never touch the visualizer are ignored.
                if (e.Navigation == NavigationEnum.Visualizer)
                {
                    LogHelper.LogInfo("switch from Y to N");
                    DeviceOpManager.DeviceListModel = DeviceListModelEnum.ListModel;
                    ReLoad(v, e);
                    ViewModelLocator.GetInstance().ToolBarViewModel.IsVisualToolEnabled = false;
                }
                else if (e.PreNavigation == NavigationEnum.Visualizer)
                {
                    LogHelper.LogInfo("switch from N to Y");
                    view?.UpdateLayout();
                    DeviceOpManager.DeviceListModel = DeviceListModelEnum.Normal;
                    IntoNormal(v, e.ToolBarParameter);
                }
            }
        }
        #endregion
    }
}
