/*
 * Rebuilds the visualizer's grid of preview frames whenever the layout changes: split-screen
 * toggling, a layout switch, a deletion or a device change. VisualizerModels holds the frames, and
 * each frame's SubItems holds the tiles shown in it. Row and Col describe the frame grid. A layout
 * is built in fixed steps: clear the frames, add new frames and fill their tiles from the selected
 * device, from saved image paths or with empty placeholders, then set PreviewType and the menu
 * placement. Last, the flattened tile keys from GetOpenKeys are passed to the render service
 * through AddPreview so that the live previews match the new grid.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Helpers;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels.Services.Visualizer;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        /// <summary>
        /// Opening the split goes to the two-frame left/right layout, and closing it goes back to a
        /// single frame. Only on close is canvas editing re-enabled, and then only when the draw
        /// mode is neither Move nor FigTrans. When the toolbar button is checked, the toolbar
        /// margin is reset after either change, with a wider left edge of 60.
        /// </summary>
        private void SplitStatusChangedEvent(object sender, SplitStatusChangedEventArg e)
        {
            if (e.IsOpen)
            {
                SwitchPreviewType(VisualPreviewEnum.LeftRightSplit);
            }
            else
            {
                SwitchPreviewType(VisualPreviewEnum.Normal);
                IsCanvasEdit = (this.DrawType != DrawTypeEnum.Move && this.DrawType != DrawTypeEnum.FigTrans);
            }
            if (view != null && view.ShowToolBarBtn.IsChecked.Value)
            {
                SetToolBDMargin(new Thickness(60, 20, 20, 20));
            }
        }

        /// <summary>
        /// 设置画面预览类型
        /// </summary>
        private void SetPreviewType()
        {
            // Infers PreviewType from the frame count, Row/Col and the tile count of the second
            // frame, which must match the shapes built by SwitchPreviewType. For example, 2 frames
            // in 1x2 whose second frame has 2 tiles is UnSameThreeSplit. The top/bottom test
            // excludes a second frame with 3 tiles so that UnSameFourSplit can still match it. A
            // shape that matches no branch leaves PreviewType unchanged.
            if (VisualizerModels == null || VisualizerModels.Count < 0) return;
            if (VisualizerModels.Count == 1)
            {
                PreviewType = VisualPreviewEnum.Normal;
            }
            else if (VisualizerModels.Count == 2 && Row == 1 && Col == 2 && VisualizerModels[1].SubItems != null && VisualizerModels[1].SubItems.Count == 1)
            {
                PreviewType = VisualPreviewEnum.LeftRightSplit;
            }
            else if (VisualizerModels.Count == 2 && Row == 2 && Col == 1 && !(VisualizerModels[1].SubItems != null && VisualizerModels[1].SubItems.Count == 3))
            {
                PreviewType = VisualPreviewEnum.TopBottomSplit;
            }
            else if (VisualizerModels.Count == 3 && Row == 1 && Col == 3)
            {
                PreviewType = VisualPreviewEnum.SameThreeSplit;
            }
            else if (VisualizerModels.Count == 2 && Row == 1 && Col == 2 && VisualizerModels[1].SubItems != null && VisualizerModels[1].SubItems.Count == 2)
            {
                PreviewType = VisualPreviewEnum.UnSameThreeSplit;
            }
            else if (VisualizerModels.Count == 4 && Row == 2 && Col == 2)
            {
                PreviewType = VisualPreviewEnum.SameFourSplit;
            }
            else if (VisualizerModels.Count == 2 && Row == 2 && Col == 1 && VisualizerModels[1].SubItems != null && VisualizerModels[1].SubItems.Count == 3)
            {
                PreviewType = VisualPreviewEnum.UnSameFourSplit;
            }
        }

        private Queue<string> GetAllImages()
        {
            // Returns null when there are no frames, and otherwise a queue that may be empty.
            // Callers treat null and empty the same way.
            if (VisualizerModels == null || VisualizerModels.Count <= 0) return null;
            Queue<string> imgsPaths = new Queue<string>();
            // Collects the image paths of still-image tiles in frame order, then tile order. Video
            // tiles and tiles without a path are skipped, so the queue hands images to the new
            // layout in the order they were shown.
            foreach (VisualizerModel item in VisualizerModels)
            {
                if (item.SubItems != null && item.SubItems.Count > 0)
                {
                    foreach (VisualizerModel child in item.SubItems)
                    {
                        if (!child.IsVideoModel && !string.IsNullOrEmpty(child.ImagePath))
                        {
                            imgsPaths.Enqueue(child.ImagePath);
                        }
                    }
                }
            }
            return imgsPaths;
        }

        private void SwitchPreviewType(VisualPreviewEnum type)
        {
            // The image paths are read before ClearAllModes runs, so the new layout is filled from
            // the tiles as they stood before the switch.
            Queue<string> imgs = GetAllImages();
            ClearAllModes();
            switch (type)
            {
                case VisualPreviewEnum.LeftRightSplit:
                    Row = 1;
                    Col = 2;
                    UpdateToSameScreenType(2, imgs);
                    break;
                case VisualPreviewEnum.TopBottomSplit:
                    Row = 2;
                    Col = 1;
                    UpdateToSameScreenType(2, imgs);
                    break;
                case VisualPreviewEnum.SameThreeSplit:
                    Row = 1;
                    Col = 3;
                    UpdateToSameScreenType(3, imgs);
                    break;
                // The uneven layouts keep a 1x2 or 2x1 outer grid. The main frame holds the live
                // tile, and the second frame is itself subdivided: 2 rows for three tiles, or 3
                // columns for four.
                case VisualPreviewEnum.UnSameThreeSplit:
                    Row = 1;
                    Col = 2;
                    UpdateToUnSameScreenType(3, imgs);
                    break;
                case VisualPreviewEnum.SameFourSplit:
                    Row = 2;
                    Col = 2;
                    UpdateToSameScreenType(4, imgs);
                    break;
                case VisualPreviewEnum.UnSameFourSplit:
                    Row = 2;
                    Col = 1;
                    UpdateToUnSameScreenType(4, imgs);
                    break;
                case VisualPreviewEnum.Normal:
                    Row = 1;
                    Col = 1;
                    AddOneMainFrame();
                    break;
                default:
                    break;
            }
            // Once the frames exist, the menus and the device selection are applied, and then the
            // whole grid is sent to the render service so that it opens a preview for each video
            // slot.
            PreviewType = type;
            SetMenuBackImage();
            SetSelectedDevice(DeviceListOps.Instance);
            var RenderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            RenderVisulizerOptionSvc.AddPreview(GetOpenKeys(), type);
        }

        /// <summary>
        /// 获得当前视频窗口的所有子窗口的键值
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> GetOpenKeys()
        {
            // Numbers every tile across all frames with one running index, in frame order and then
            // tile order. The value is the device key for a video tile with a key of 0 or more,
            // and -1 otherwise. For example, a left/right split with a camera of key 3 on the left
            // and an empty right gives {0:3, 1:-1}. Each frame's SubItems must be non-null here.
            Dictionary<int, int> dic = new Dictionary<int, int>();
            int index = 0;
            if (VisualizerModels != null)
            {
                foreach (VisualizerModel item in VisualizerModels)
                {
                    foreach (VisualizerModel submod in item.SubItems)
                    {
                        if (submod.IsVideoModel && submod.Key >= 0)
                        {
                            dic.Add(index, submod.Key);
                        }
                        else
                        {
                            dic.Add(index, -1);
                        }
                        index += 1;
                    }
                }
            }
            return dic;
        }

        private void SetMenuBackImage()
        {
            if (VisualizerModels != null)
            {
                // Tiles in the lower part of a layout get the upward menu background and open
                // their popup above the tile. The other layouts set every tile to the normal
                // background and open below. The split branches touch only the lower tiles.
                switch (PreviewType)
                {
                    case VisualPreviewEnum.TopBottomSplit:
                        if (VisualizerModels.Count >= 2)
                        {
                            // In top/bottom the second frame is the bottom one, and its only tile
                            // opens upward.
                            VisualizerModels[1].SubItems.FirstOrDefault().PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["UpMenuBackIamge"];
                            VisualizerModels[1].SubItems.FirstOrDefault().Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                        }
                        break;
                    case VisualPreviewEnum.UnSameThreeSplit:
                        if (VisualizerModels.Count >= 2)
                        {
                            // The uneven three-way second frame stacks two tiles vertically, so
                            // only its last, lower tile opens upward.
                            VisualizerModels[1].SubItems.LastOrDefault().PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["UpMenuBackIamge"];
                            VisualizerModels[1].SubItems.LastOrDefault().Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                        }
                        break;
                    case VisualPreviewEnum.UnSameFourSplit:
                        if (VisualizerModels.Count >= 2)
                        {
                            // The uneven four-way second frame is a single row of three tiles
                            // under the main frame, so all of them open upward.
                            foreach (var model in VisualizerModels[1].SubItems)
                            {
                                model.PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["UpMenuBackIamge"];
                                model.Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                            }
                        }
                        break;
                    case VisualPreviewEnum.SameFourSplit:
                        if (VisualizerModels.Count == 4)
                        {
                            // Frames 2 and 3 form the bottom row of the 2x2 grid.
                            for (int i = 2; i < 4; i++)
                            {
                                VisualizerModels[i].SubItems.FirstOrDefault().PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["UpMenuBackIamge"];
                                VisualizerModels[i].SubItems.FirstOrDefault().Placement = System.Windows.Controls.Primitives.PlacementMode.Top;
                            }
                        }
                        break;
                    case VisualPreviewEnum.Normal:
                    case VisualPreviewEnum.LeftRightSplit:
                    case VisualPreviewEnum.SameThreeSplit:
                        foreach (var item in VisualizerModels)
                        {
                            if (item.SubItems != null)
                            {
                                foreach (var subItem in item.SubItems)
                                {
                                    subItem.PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["MenuBackImage"];
                                    subItem.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
                                }
                            }
                        }
                        break;
                }
            }
        }

        private VisualizerModel CreateVisualizer(bool isVideo = false)
        {
            // The render service is resolved on every call, and the model is built by that
            // service.
            var RenderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            return RenderVisulizerOptionSvc.CreateVisualizer(isVideo);
        }

        /// <summary>
        /// Appends one frame and then adds its tile through FirstOrDefault, so the collection must
        /// be empty on entry for the tile to land in the new frame. Callers run ClearAllModes
        /// first.
        /// </summary>
        private void AddOneMainFrame()
        {
            VisualizerModels.Add(CreateVisualizer(true));
            MainDevice dev = GetSelectedDev();
            if (dev != null)
            {
                VisualizerModel cvmodel = CreateVisualizer(true);
                cvmodel.IsSelected = true;
                cvmodel.IsVideoModel = true;
                // A negative device key is stored as 0, and then the VID and PID are left empty.
                // For example, CurrentDevice.Key = -1 gives Key 0 and an empty VID.
                cvmodel.Key = dev?.CurrentDevice.Key >= 0 ? dev.CurrentDevice.Key : 0;
                cvmodel.DeviceVid = dev.CurrentDevice.Key >= 0 ? dev.CurrentDevice.VID : "";
                cvmodel.DevicePid = dev.CurrentDevice.Key >= 0 ? dev.CurrentDevice.PID : "";
                // The lamp, brightness and backlight controls are shown only when the device
                // reports support for them.
                cvmodel.LampVisible = dev.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                cvmodel.BrightnessVisible = dev.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                cvmodel.BackLightVisible = dev.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                cvmodel.IsDeviceScale = dev.IsDeviceScale;
                cvmodel.Resolutions = dev.ResolutionCollection;
                cvmodel.CurResolution = dev.CurrentResolution;
                cvmodel.IsShowFous = dev?.IsFocusAvailability ?? false;
                VisualizerModels.FirstOrDefault().SubItems.Add(cvmodel);
            }
            else
            {
                // Without a selected device the main frame gets an empty, unselected placeholder
                // instead of a live tile.
                var model = CreateVisualizer(false);
                model.IsSelected = false;
                model.IsVideoModel = false;
                model.IsEmpty = true;
                VisualizerModels.FirstOrDefault().SubItems.Add(model);
            }
        }
        /// <summary>
        /// Rebuilds an uneven layout from existing tile models instead of new ones. The count is
        /// captured before the list is drained, and each model taken is removed from the front of
        /// items.
        /// </summary>
        private void UpdateToUnSameScreenType(List<VisualizerModel> items)
        {
            int count = items.Count;
            VisualizerModels.Add(CreateVisualizer(false));
            if (items != null && items.Count > 0)
            {
                var model = items.FirstOrDefault();
                items.RemoveAt(0);
                // The carried-over model has IsImageDispose cleared as it moves into the new
                // frame.
                model.IsImageDispose = false;
                VisualizerModels.FirstOrDefault().SubItems.Add(model);
            }
            else
            {
                var model = CreateVisualizer(false);
                model.IsSelected = false;
                model.IsVideoModel = false;
                model.IsEmpty = true;
                VisualizerModels.FirstOrDefault().SubItems.Add(model);
            }
            // The second frame's shape depends on the tile count. Four tiles make one row of 3
            // columns, and any other count makes count-1 rows in one column, so three tiles give
            // 2x1.
            if (count == 4)
            {
                var model = CreateVisualizer(false);
                model.Row = 1;
                model.Col = count - 1;
                VisualizerModels.Add(model);
            }
            else
            {
                var model = CreateVisualizer(false);
                model.Row = count - 1;
                model.Col = 1;
                VisualizerModels.Add(model);
            }
            // Fills the count-1 slots of the second frame with the remaining models in order, or
            // with empty placeholders once items runs out.
            for (int i = 1; i < count; i++)
            {
                if (items != null && items.Count > 0)
                {
                    var model = items.FirstOrDefault();
                    items.RemoveAt(0);
                    model.IsImageDispose = false;
                    VisualizerModels.LastOrDefault().SubItems.Add(model);
                }
                else
                {
                    var model = CreateVisualizer(false);
                    model.IsSelected = false;
                    model.IsVideoModel = false;
                    model.IsEmpty = true;
                    VisualizerModels.LastOrDefault().SubItems.Add(model);
                }
            }
        }

        private void UpdateToUnSameScreenType(int count, Queue<string> imgs)
        {
            // The main frame takes the selected device as its live tile. The remaining count-1
            // slots go to the second frame, which is shaped by the same rule as the list-based
            // overload.
            AddOneMainFrame();
            if (count == 4)
            {
                var model = CreateVisualizer(false);
                model.Row = 1;
                model.Col = count - 1;
                VisualizerModels.Add(model);
            }
            else
            {
                var model = CreateVisualizer(false);
                model.Row = count - 1;
                model.Col = 1;
                VisualizerModels.Add(model);
            }

            for (int i = 1; i < count; i++)
            {
                // Each slot takes the next saved image and records its pixel size from the file.
                // When the queue is null or used up, an empty placeholder fills the slot. For
                // example, count 3 with one queued path gives one image tile and one empty tile.
                if (imgs != null && imgs.Count > 0)
                {
                    var img = imgs.Dequeue();
                    System.Drawing.Size size = FileHelper.GetImageSize(img);
                    var model = CreateVisualizer(false);
                    model.IsSelected = false;
                    model.IsVideoModel = false;
                    model.IsEmpty = false;
                    model.ImagePath = img;
                    model.OriginalWidth = size.Width;
                    model.OriginalHeight = size.Height;
                    VisualizerModels.LastOrDefault().SubItems.Add(model);
                }
                else
                {
                    var model = CreateVisualizer(false);
                    model.IsSelected = false;
                    model.IsVideoModel = false;
                    model.IsEmpty = true;
                    VisualizerModels.LastOrDefault().SubItems.Add(model);
                }
            }
        }

        /// <summary>
        /// Builds one frame per model with a single tile each. Frames are addressed by index i, so
        /// the collection must be empty on entry.
        /// </summary>
        private void UpdateToSameScreenType(List<VisualizerModel> items)
        {
            int count = items.Count;
            for (int i = 0; i < count; i++)
            {
                VisualizerModels.Add(CreateVisualizer(false));
                if (items != null && items.Count > 0)
                {
                    var model = items.FirstOrDefault();
                    items.RemoveAt(0);
                    model.IsImageDispose = false;
                    VisualizerModels[i].SubItems.Add(model);
                }
                else
                {
                    var model = CreateVisualizer(false);
                    model.IsSelected = false;
                    model.IsVideoModel = false;
                    model.IsEmpty = true;
                    VisualizerModels[i].SubItems.Add(model);
                }
            }
        }

        /// <summary>
        /// Builds count equal frames. Frame 0 gets the live tile of the selected device when there
        /// is one, and the other frames draw from the image queue before falling back to empty
        /// tiles. For example, count 4 with a device and two queued images gives video, image,
        /// image, empty.
        /// </summary>
        private void UpdateToSameScreenType(int count, Queue<string> imgs)
        {
            for (int i = 0; i < count; i++)
            {
                VisualizerModels.Add(CreateVisualizer(false));
                MainDevice dev = GetSelectedDev();
                // When no device is selected, frame 0 is handled like the others and may take an
                // image.
                if (i == 0 && dev != null)
                {
                    VisualizerModel cvmodel = CreateVisualizer(true);
                    cvmodel.IsSelected = true;
                    cvmodel.IsVideoModel = true;
                    cvmodel.Key = dev?.CurrentDevice.Key >= 0 ? dev.CurrentDevice.Key : 0;
                    cvmodel.DeviceVid = dev?.CurrentDevice.Key >= 0 ? dev.CurrentDevice.VID : "";
                    cvmodel.DevicePid = dev?.CurrentDevice.Key >= 0 ? dev.CurrentDevice.PID : "";
                    cvmodel.LampVisible = dev.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                    cvmodel.BrightnessVisible = dev.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                    cvmodel.BackLightVisible = dev.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                    cvmodel.IsDeviceScale = dev.IsDeviceScale;
                    cvmodel.Resolutions = dev?.ResolutionCollection;
                    cvmodel.CurResolution = dev?.CurrentResolution;
                    cvmodel.IsShowFous = dev?.IsFocusAvailability ?? false;
                    VisualizerModels[i].SubItems.Add(cvmodel);
                }
                else
                {
                    if (imgs != null && imgs.Count > 0)
                    {
                        var img = imgs.Dequeue();
                        System.Drawing.Size size = FileHelper.GetImageSize(img);
                        var model = CreateVisualizer(false);
                        model.IsSelected = false;
                        model.IsVideoModel = false;
                        model.IsEmpty = false;
                        model.ImagePath = img;
                        model.OriginalWidth = size.Width;
                        model.OriginalHeight = size.Height;
                        VisualizerModels[i].SubItems.Add(model);
                    }
                    else
                    {
                        var model = CreateVisualizer(false);
                        model.IsSelected = false;
                        model.IsVideoModel = false;
                        model.IsEmpty = true;
                        VisualizerModels[i].SubItems.Add(model);
                    }
                }
            }
        }

        private void DeleteOne(object parameter)
        {
            // The parameter is the Uid of the tile to remove. A null, non-string or empty value
            // does nothing.
            string key = parameter as string;
            if (string.IsNullOrEmpty(key)) return;
            int count = GetSubItemCount();
            var RenderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            // In split-screen with two tiles, deletion only clears the right-hand tile of a
            // left/right layout. The frames are kept, and the tile becomes an empty placeholder,
            // so the split stays open. Every count-2 split-screen case returns here.
            if (isSplitScreen)
            {
                if (count == 2)
                {
                    if (VisualizerModels.Count == 2 && VisualizerModels[1].SubItems != null && VisualizerModels[1].SubItems.Count == 1)
                    {
                        // The left tile cannot be cleared away while it is the selected one, so a
                        // warning is shown instead.
                        if (VisualizerModels[0].SubItems != null && VisualizerModels[0].SubItems[0].IsSelected)
                        {
                            //警告窗口
                            ShowDialogHelper.ShowAutoCloseWindow("", LanguageHelper.CurrentPackage["CLEARWARINGKEY"], LanguageHelper.CurrentPackage["Key_NoAllowDelete"]);
                            return;
                        }
                        int keyCode = VisualizerModels[1].SubItems[0].Key;
                        // The render service is told to drop the preview at position 1, the right
                        // slot, for that tile's key before the tile is replaced.
                        RenderVisulizerOptionSvc.RemoveOnePreview(keyCode, 1);
                        VisualizerModels[1].SubItems.Clear();
                        var model = CreateVisualizer(false);
                        model.IsSelected = false;
                        model.IsVideoModel = false;
                        model.IsEmpty = true;
                        VisualizerModels[1].SubItems.Add(model);
                    }
                    return;
                }
            }
            else
            {
                // Outside split-screen the last remaining tile cannot be deleted.
                if (count == 1) return;
            }
            for (int i = 0; i < VisualizerModels.Count; i++)
            {
                for (int j = 0; j < VisualizerModels[i].SubItems.Count; j++)
                {
                    // Removes the tile whose Uid matches. Every other video tile has its
                    // IsOneToOne and IsFreenZeenVideo flags cleared, since the surviving tiles are
                    // about to be re-laid out.
                    if (VisualizerModels[i].SubItems[j].Uid == key)
                    {
                        VisualizerModels[i].SubItems.RemoveAt(j);
                    }
                    else if (VisualizerModels[i].SubItems[j].IsVideoModel)
                    {
                        VisualizerModels[i].SubItems[j].IsOneToOne = false;
                        VisualizerModels[i].SubItems[j].IsFreenZeenVideo = false;
                    }
                }
            }
            // The surviving tiles are flattened and rebuilt as one row, and then the menus and the
            // previews are re-applied to the new positions.
            List<VisualizerModel> tmps = GetTmps();
            ReSetModels(tmps);
            SetMenuBackImage();
            RenderVisulizerOptionSvc.AddPreview(GetOpenKeys(), PreviewType);
        }
        /// <summary>
        /// 设备切换重置
        /// </summary>
        private void ResetForDeviceChange()
        {
            // After a device change the split layout is rebuilt as 1x2. The left tile is bound to
            // the first device in the list, not the selected one, or left empty when there are no
            // devices. The right tile is always empty.
            ClearAllModes();
            if (isSplitScreen)
            {
                this.Row = 1;
                this.Col = 2;
                VisualizerModels.Add(CreateVisualizer(false));
                VisualizerModels[0].SubItems.Add(CreateVisualizer(true));
                if (DeviceListOps.Instance.DeviceList.Count > 0)
                {
                    MainDevice dev = DeviceListOps.Instance.DeviceList.FirstOrDefault();
                    var model = VisualizerModels[0].SubItems.FirstOrDefault();
                    model.IsVideoModel = true;
                    model.Key = dev.CurrentDevice.Key;
                    model.LampVisible = dev.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                    model.BrightnessVisible = dev.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                    model.BackLightVisible = dev.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                    model.IsShowFous = dev.IsFocusAvailability;
                    model.IsDeviceScale = dev.IsDeviceScale;
                    model.Resolutions = dev.ResolutionCollection;
                    model.CurResolution = dev.CurrentResolution;
                }
                else
                {
                    VisualizerModels[0].SubItems[0].IsEmpty = true;
                }
                VisualizerModels.Add(CreateVisualizer(false));
                var tmp = CreateVisualizer(false);
                tmp.IsEmpty = true;
                VisualizerModels[1].SubItems.Add(tmp);
                PreviewType = VisualPreviewEnum.LeftRightSplit;
            }
            else
            {
                // Without split-screen, the single-frame data and preview are created for device
                // key 0.
                this.CreateData(DeviceListOps.Instance, 0);
                IntoPreviewNormal(DeviceListOps.Instance, 0);
                PreviewType = VisualPreviewEnum.Normal;
            }
            // Previews are only requested when at least one device exists.
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count() > 0)
            {
                var RenderVisulizerOptionSvc = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
                RenderVisulizerOptionSvc.AddPreview(GetOpenKeys(), PreviewType);
            }
        }

        private void ReSetModels(List<VisualizerModel> tmps)
        {
            // Places each surviving tile in its own frame in a single row. For example, three
            // tiles give Row 1, Col 3 and three frames.
            VisualizerModels.Clear();
            if (tmps.Count > 0)
            {
                this.Row = 1;
                this.Col = tmps.Count;
                for (int i = 0; i < tmps.Count; i++)
                {
                    VisualizerModels.Add(CreateVisualizer(false));
                    VisualizerModels[i].SubItems.Add(tmps[i]);
                }
            }
            else
            {
                // With nothing left, a fresh frame is built for the selected device's key, or for
                // key 0 when no device is selected.
                int key = 0;
                if (DeviceListOps.Instance.CurSelectedDevice != null)
                {
                    key = DeviceListOps.Instance.CurSelectedDevice.CurrentDevice.Key;
                }
                CreateData(DeviceListOps.Instance, key);
            }
            AfterReset();
        }
        private void AfterReset()
        {
            // Selects the first tile of the first frame, so at least one frame with one tile must
            // exist by this point.
            VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault().IsSelected = true;
            SetSelectedDevice(DeviceListOps.Instance);
            // Syncs the toolbar's split toggle and layout style with the rebuilt grid. A single
            // frame also turns the split toggle off and re-evaluates canvas editing by the same
            // draw-mode rule as closing the split. A shape that matches no branch leaves
            // PreviewType and the toolbar unchanged.
            ToolBarViewModel tool = (ToolBarViewModel)ViewModelLocator.GetInstance().ToolBarViewModel;
            if (VisualizerModels.Count == 1)
            {
                PreviewType = VisualPreviewEnum.Normal;
                tool.ToolBarParameter.IsVisualSplitChecked = false;
                IsCanvasEdit = (this.DrawType != DrawTypeEnum.Move && this.DrawType != DrawTypeEnum.FigTrans);
                QuitBtnMargin = new Thickness(0, 35, 0, 0);
            }
            else if (VisualizerModels.Count == 2 && Row == 1 && Col == 2)
            {
                PreviewType = VisualPreviewEnum.LeftRightSplit;
                tool.ToolBarParameter.LSVisualPreviewStyle = VisualPreviewEnum.LeftRightSplit;
                tool.ToolBarParameter.IsVisualSplitChecked = true;
            }
            else if (VisualizerModels.Count == 3 && Row == 1 && Col == 3)
            {
                PreviewType = VisualPreviewEnum.SameThreeSplit;
                tool.ToolBarParameter.LSVisualPreviewStyle = VisualPreviewEnum.SameThreeSplit;
                tool.ToolBarParameter.IsVisualSplitChecked = true;
            }
            else if (VisualizerModels.Count == 2 && Row == 2 && Col == 2)
            {
                PreviewType = VisualPreviewEnum.SameFourSplit;
                tool.ToolBarParameter.LSVisualPreviewStyle = VisualPreviewEnum.SameFourSplit;
                tool.ToolBarParameter.IsVisualSplitChecked = true;
            }
        }

        private List<VisualizerModel> GetTmps()
        {
            List<VisualizerModel> tmps = new List<VisualizerModel>();
            // Flattens every tile in frame order and then tile order. This is the same order that
            // GetOpenKeys uses for its indexes.
            foreach (VisualizerModel item in VisualizerModels)
            {
                foreach (VisualizerModel subitem in item.SubItems)
                {
                    tmps.Add(subitem);
                }
            }
            return tmps;
        }
    }
}
