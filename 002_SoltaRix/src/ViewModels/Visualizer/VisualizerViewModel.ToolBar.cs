/*
 * Handles the visualizer's toolbar and panel events: turning an empty panel into live video,
 * changing a panel's resolution or camera, picking the picture-in-picture sub camera, switching
 * full screen and folder or toolbar layout, and adding a drawing overlay. Panels live in
 * VisualizerModels as parents that each hold SubItems, and the devices come from the DeviceListOps
 * singleton. GetIndexById turns a panel Uid into a flat position, which is the panel index handed
 * to the render service from IocContainer. Loaded stores the view, so it must run before
 * AddOneCanvas and before VPFullScreenEvent can read the toolbar button.
 */
using SoltaRix.Models.Visualizer;
using SoltaRix.Models.VideoManager;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Media;
using LanleVel.Log;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using SoltaRix.Models;
using System.Windows.Controls;
using System.Timers;
using System.Windows.Input;
using SoltaRix.Services;
using System.Text;
using SoltaRix.Helpers;
using SoltaRix.Enums.VP;
using SoltaRix.Views.Visualizer;
using System.Windows.Threading;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.Controls;
using SoltaRix.Views;
using SoltaRix.ViewModels.VideoManager;
using System.Windows.Data;
using Thumb = System.Windows.Controls.Primitives.Thumb;
using System.Management;
using SoltaRix.EventHandlers.VisualizerPanel;
using System.Windows.Controls.Primitives;
using HttpService;
using SoltaRix.ViewModels.Services.Visualizer;

namespace SoltaRix.ViewModels.Visualizer
{
    /// <summary>
    /// 可视化
    /// </summary>
    public partial class VisualizerViewModel : BaseViewModel,ISizeOptionModel
    {
        /// <summary>
        /// Wraps a new CustomInkCanvas in a Border and adds it to view.WhiteCanvasGrid, so view
        /// must already be set by Loaded. The brush is applied only when it is a SolidColorBrush or
        /// a VisualBrush; any other object leaves the Border with no background.
        /// </summary>
        private void AddOneCanvas(Object brush)
        {
            CommonMainViewModel commonVM = ViewModelLocator.GetInstance().CommonMainViewModel;
            // Saves the header visibility so it can be put back at the end, then collapses the
            // header and forces a layout pass before the overlay is built.
            Visibility tmpVisible = commonVM.VisualMainViewModel.HeaderVisible;
            commonVM.VisualMainViewModel.HeaderVisible = Visibility.Collapsed;
            ViewModelLocator.MainViewInstance.UpdateLayout();
            CustomInkCanvas cic = new CustomInkCanvas();
            Border myBorder = new Border();
            if (brush is System.Windows.Media.SolidColorBrush)
            {
                myBorder.Background = (System.Windows.Media.SolidColorBrush)brush;
            }
            else if (brush is System.Windows.Media.VisualBrush)
            {
                myBorder.Background = (System.Windows.Media.VisualBrush)brush;
            }
            myBorder.Child = cic;
            // Border and canvas sizes are bound to the actual size of the element named ItemsGrid,
            // so the overlay follows that grid when it resizes.
            myBorder.SetBinding(Border.WidthProperty, new Binding("ActualWidth") { ElementName = "ItemsGrid" });
            myBorder.SetBinding(Border.HeightProperty, new Binding("ActualHeight") { ElementName = "ItemsGrid" });
            view.WhiteCanvasGrid.Children.Add(myBorder);
            cic.IsHitTestVisible = true;
            cic.SetBinding(CustomInkCanvas.WidthProperty, new Binding("ActualWidth") { ElementName = "ItemsGrid" });
            cic.SetBinding(CustomInkCanvas.HeightProperty, new Binding("ActualHeight") { ElementName = "ItemsGrid" });
            // These bindings give only a path, so they resolve against the inherited DataContext;
            // the drawing settings come from properties with these names on that context.
            cic.SetBinding(CustomInkCanvas.DrawColorProperty, "DrawColor");
            cic.SetBinding(CustomInkCanvas.DrawTypeProperty, "DrawType");
            cic.SetBinding(CustomInkCanvas.DrawWidthProperty, "DrawWidth");
            cic.SetBinding(CustomInkCanvas.CurFontFamilyProperty, "CurFontFamily");
            cic.SetBinding(CustomInkCanvas.IsFontBoldProperty, "IsFontBold");
            cic.SetBinding(CustomInkCanvas.IsFontItalicsProperty, "IsFontItalics");
            cic.SetBinding(CustomInkCanvas.IsFontUnderLineProperty, "IsFontUnderLine");
            cic.SetBinding(CustomInkCanvas.EraserWidthProperty, "EraserWidth");
            cic.SetBinding(CustomInkCanvas.DrawCountProperty, "DrawCount");
            cic.SetBinding(CustomInkCanvas.DisappearTimeProperty, "DisappearTime");
            // A ZIndex of 1 draws the overlay above grid siblings that keep the default ZIndex of
            // 0.
            Canvas.SetZIndex(myBorder, 1);
            commonVM.VisualMainViewModel.HeaderVisible = tmpVisible;
        }
        /// <summary>
        /// 根据uid获取model对象的下标
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private int GetIndexById(string id)
        {
            // Counts sub-items across all parents in order and skips parents whose SubItems is
            // null. It returns -1 when VisualizerModels is null or nothing matches. For example,
            // with parents holding 2 and 3 sub-items, the second sub-item of the second parent
            // gives 3.
            int index = -1;
            int i = 0;
            if (this.VisualizerModels != null)
            {
                for (int j = 0; j < this.VisualizerModels.Count; j++)
                {
                    if (this.VisualizerModels[j].SubItems != null)
                    {
                        foreach (VisualizerModel model in this.VisualizerModels[j].SubItems)
                        {
                            if (model.Uid == id)
                            {
                                return i;
                            }
                            ++i;
                        }
                    }
                }
            }
            return index;
        }
        /// <summary>
        /// 选择成video模式
        /// </summary>
        /// <param name="e"></param>
        private void SwitchToVideo(object e)
        {
            // The parameter's ToString is taken as the panel Uid, so a null parameter cannot be
            // handled here.
            string uid = e.ToString();
            VisualizerModel visualModel = GetItemById(uid);
            ObservableCollection<SoltaRix.ViewModels.VideoManager.MainDevice> deviceList = DeviceListOps.Instance.DeviceList;
            // With no devices listed there is nothing to show, so the panel stays as it is.
            if (deviceList == null || deviceList.Count <= 0)
            {
                return;
            }
            // Used only as a guard: the method stops when the first parent has no first sub-item.
            VisualizerModel oneModel = this.VisualizerModels?.FirstOrDefault().SubItems?.FirstOrDefault();
            if (oneModel == null)
                return;
            if (visualModel == null)
                return;
            // Prefers a device that is already open and otherwise takes the first one. A closed
            // device is opened with the last saved preview size and format index 0.
            ViewModels.VideoManager.MainDevice currentDevice = deviceList.FirstOrDefault(x => x.IsDeviceOpened) ?? deviceList.FirstOrDefault();
            if (!currentDevice.IsDeviceOpened)
            {
                int width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                int height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                currentDevice.OpenCamera(width, height, 0);
            }
            //得到当前渲染的服务
            ViewModels.Services.Visualizer.IRenderVisulizerOptionSvc renderVSvc = IocContainer.Resolve<ViewModels.Services.Visualizer.IRenderVisulizerOptionSvc>();
            VisualizerModel visualParent = null;
            // With the SDL2 renderer the panel model is replaced. An SDLRenderVisualModel built
            // from a clone is put at the same position in its parent's SubItems. The break only
            // leaves the inner loop, so the other parents are still searched.
            if (renderVSvc is SoltaRix.ViewModels.Services.Visualizer.SDL2RenderVisualizerSvc)
            {
                visualParent = SDLRenderVisualModel.CreateByParent(visualModel.Clone());
                //先找到原先的model
                foreach (var parent in this.VisualizerModels)
                {
                    if (parent.SubItems != null)
                    {
                        foreach (var item in parent.SubItems)
                        {
                            if (item.Uid == visualModel.Uid)
                            {
                                int index = parent.SubItems.IndexOf(item);
                                parent.SubItems.Remove(visualModel);
                                parent.SubItems.Insert(index, visualParent);
                                break;
                            }
                        }
                    }
                }

            }
            else
            {
                // Other renderers update the existing model in place.
                visualParent = visualModel;
            }
            if (visualParent == null)
                return;
            // Copies the device identity and capabilities into the panel model; the Visible or
            // Collapsed flags show or hide the lamp, backlight and brightness controls.
            visualParent.DevicePid = currentDevice.CurrentDevice.PID;
            visualParent.DeviceVid = currentDevice.CurrentDevice.VID;
            visualParent.LampVisible = currentDevice.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
            visualParent.BackLightVisible = currentDevice.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
            visualParent.BrightnessVisible = currentDevice.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
            visualParent.IsDeviceScale = currentDevice.IsDeviceScale;
            visualParent.Key = currentDevice.CurrentDevice.Key;
            visualParent.SDevie = currentDevice.CurrentDevice;
            visualParent.IsShowFous = currentDevice.IsFocusAvailability;
            visualParent.Resolutions = currentDevice.ResolutionCollection;
            visualParent.CurResolution = currentDevice.CurrentResolution;
            visualParent.IsVideoModel = true;
            visualParent.IsSupportFrequency = currentDevice.IsSupportFrequency;
            visualParent.IsEmpty = false;
            // A device Frequency of 1 maps to FiveTiHZ, and every other value maps to SixTiHZ.
            if (currentDevice.Frequency == 1)
            {
                visualParent.Frequency = DeviceFrequency.FiveTiHZ;
            }
            else
            {
                visualParent.Frequency = DeviceFrequency.SixTiHZ;
            }
            // The render service gets the flat position of visualParent's Uid from GetIndexById,
            // which is -1 if that Uid is not found in VisualizerModels.
            renderVSvc.SetEmptyViewToVideo(visualParent.Key, GetIndexById(visualParent.Uid));
        }
        /// <summary>
        /// 选择分辨率的时候
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectResolution(EventCommandParameter parameter)
        {
            try
            {
                // An unknown id falls back to the first sub-item of the first parent.
                string id = parameter.Parameter as string;
                VisualizerModel currentModel = GetItemById(id);
                if (currentModel == null)
                {
                    currentModel = this.VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
                }
                // Only a panel whose SubMenuChecked is true reacts to a resolution change.
                if (!currentModel.SubMenuChecked)
                {
                    return;
                }
                var deviceList = DeviceListOps.Instance.DeviceList;
                var currentDevice = deviceList?.Where(o => o.CurrentDevice.Key == currentModel.Key).FirstOrDefault();
                if (currentDevice == null)
                    return;
                // currentModel.CurResolution holds the requested size at this point. When the
                // device already runs at that width and height, the camera is not reopened.
                if (currentDevice.CurrentResolution.Width == currentModel.CurResolution.Width && currentDevice.CurrentResolution.Height == currentModel.CurResolution.Height)
                    return;
                LogHelper.LogInfo("SelectResolution");
                int previewWidth = currentModel.CurResolution.Width;
                int previewHeight = currentModel.CurResolution.Height;
                // A rotated panel has its PTZ state reset before the camera is reopened.
                if (currentModel.Rotate != 0)
                {
                    ResetPTZ(currentModel);
                }
                // The camera is closed and reopened at the requested size. In Record mode the
                // index of the first format whose upper-cased name is H.264 is used; otherwise
                // format index 0 is used.
                currentDevice.CloseCamera();
                int index = 0;
                if (this.CurrentCaptureType == CaptureType.Record)
                {
                    if (currentDevice.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264"))
                    {
                        var model = currentDevice.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                        index = currentDevice.VideoFormatCollection.IndexOf(model);
                    }
                }
                currentDevice.OpenCamera(previewWidth, previewHeight, index);
                // Copies back the resolution the device reports after opening, which is what the
                // panel then shows.
                currentModel.CurResolution = currentDevice.CurrentResolution;
                //先设置moel的视口大小
                currentModel.SetViewOpmation(currentModel.Key);
                //调整Viewbox大小，保证视频方向的变更会引起Viewbox的变更
                currentModel.ReSetViewboxStretch(previewWidth, previewHeight);
                //调整采集的方向
                isOpmationSize = true;
                SetAerialVisible(!AerialModel.IsDisableAerial);
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the message. A failure after CloseCamera
                // leaves the camera in whatever state it had reached.
                LogHelper.LogError(ex.StackTrace);
            }
        }

        private bool isSelectCamera { get; set; }
        /// <summary>
        /// 选择摄像头的时候
        /// </summary>
        /// <param name="parameter"></param>
        private void SelectCamera(EventCommandParameter parameter)
        {
            // Reacts to a camera ComboBox change in one panel. It switches the panel to the newly
            // chosen device and opens that device, closing the old one when no other view still
            // needs it.
            string id = parameter.Parameter as string;
            //选中事件args
            SelectionChangedEventArgs selectedParamters = parameter.EventArgs as SelectionChangedEventArgs;
            //上一个设备
            DeviceModel preDevice = null;
            //选中设备
            DeviceModel curDevice = null;
            // Both a removed and an added item are required. A first selection that removes
            // nothing returns without doing anything.
            if (selectedParamters != null && selectedParamters.RemovedItems != null && selectedParamters.RemovedItems.Count > 0)
            {
                preDevice = selectedParamters.RemovedItems[0] as DeviceModel;
            }
            else
            {
                return;
            }
            if (selectedParamters != null && selectedParamters.AddedItems != null && selectedParamters.AddedItems.Count > 0)
            {
                curDevice = selectedParamters.AddedItems[0] as DeviceModel;
            }
            else
            {
                return;
            }
            VisualizerModel currentModel = GetItemById(id);
            if (currentModel == null)
            {
                currentModel = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            // Only a panel whose SubMenuChecked is true reacts.
            if (!currentModel.SubMenuChecked)
            {
                return;
            }
            if (preDevice != null && curDevice != null)
            {
                // Picking the same device key again does nothing.
                if (curDevice.Key == preDevice.Key)
                    return;
                // The panel is moved to the new device before any login. If the login dialog
                // returns false, the previous device and key are put back.
                currentModel.SDevie = curDevice;
                currentModel.Key = curDevice.Key;
                var deviceList = DeviceListOps.Instance.DeviceList;
                var currentDevice = deviceList[curDevice.Key];
                // Only non-USB connections go through the login check.
                if (App.DevieStateEnum != DevieStateEnum.USB)
                {
                    //是否需要登录
                    if (!DeviceListOps.Instance.ShowLoginDialog(currentDevice.CurrentDevice))
                    {
                        currentModel.SDevie = preDevice;
                        currentModel.Key = preDevice.Key;
                        return;
                    }
                }
                ToolBarViewModel toolBarVm = ViewModelLocator.GetInstance().ToolBarViewModel;
                //查看要关闭的设备是否是sub camera可能
                bool isSubCamera = false;
                // When picture-in-picture is open and the previous device is the current sub
                // camera, the previous device is treated as the sub camera and is kept open.
                if (preDevice != null && toolBarVm.ToolBarParameter.IsOpenPIP && PIPCamera.CurSubDevice.Key == preDevice.Key)
                {
                    isSubCamera = true;
                }
                //如果preDevice不是sub camera的话,直接操作
                //如果是分屏操作的话，先不关闭操作
                if (!isSplitScreen && !isWhiteBorder && preDevice != null && !isSubCamera)
                {

                    //得到预览的设备
                    var preMainDvice = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == preDevice.Key);
                    //关闭这个摄像头
                    if (preMainDvice != null)
                    {
                        preMainDvice.CloseCamera();
                        // If the closed device was the sub camera and picture-in-picture is off,
                        // the sub camera view is hidden as well.
                        if (PIPCamera != null && PIPCamera.CurSubDevice != null && preMainDvice.CurrentDevice.Key == PIPCamera.CurSubDevice.Key)
                        {
                            if (!toolBarVm.ToolBarParameter.IsOpenPIP)
                            {
                                //关闭SubCamera
                                PIPCamera.IsSubCameraVisible = false;
                            }
                        }
                        // Turns off the selection frame drawing for the device that was closed.
                        DeviceListOps.Instance.SetRGBDrawStatus(preMainDvice.CurrentDevice.Key, false);
                    }
                }
                // The new device opens at the last saved preview size, not at the size the
                // previous device used.
                int width = LastSettingHelper.ReadValue<int>("Key_PreWidth");
                int height = LastSettingHelper.ReadValue<int>("Key_PreHeight");
                //获取存储的格式
                int j = 0;
                // H.264 is preferred only for USB connections in Record mode, and only when the
                // device type is Main; otherwise format index 0 is used.
                if (App.DevieStateEnum == DevieStateEnum.USB)
                {
                    if (this.CurrentCaptureType == CaptureType.Record)
                    {
                        if (currentDevice.VideoFormatCollection.Any(o => o.FormatName.ToUpper() == "H.264") && currentDevice.CurrentDevice.DeviceType == DeviceTypeEnum.Main)
                        {
                            var model = currentDevice.VideoFormatCollection.FirstOrDefault(o => o.FormatName.ToUpper() == "H.264");
                            j = currentDevice.VideoFormatCollection.IndexOf(model);
                        }
                    }
                }
                currentDevice.OpenCamera(width, height, j);

                // Only the Normal preview also moves CurVisualModel to the new key, draws its
                // frame and makes it the selected device in DeviceListOps. Split layouts skip
                // these steps.
                if (this.PreviewType == VisualPreviewEnum.Normal)
                {
                    this.CurVisualModel.Key = curDevice.Key;
                    DeviceListOps.Instance.SetRGBDrawStatus(curDevice.Key, true);
                    //设置当前选择的设备
                    DeviceListOps.Instance.CurSelectedDevice = currentDevice;
                }
                SetSelectedFrame(curDevice.Key, currentDevice);
                //得到当前渲染的服务
                ViewModels.Services.Visualizer.IRenderVisulizerOptionSvc renderVSvc = IocContainer.Resolve<ViewModels.Services.Visualizer.IRenderVisulizerOptionSvc>();
                // Points the render service at the new device for this panel's flat position.
                renderVSvc.UpdateViewToDev(curDevice.Key, GetIndexById(currentModel.Uid));
                currentModel.GetFrequency();
                //调整采集的方向
                isOpmationSize = true;
                SetAerialVisible(!AerialModel.IsDisableAerial);
                //如果是设置为自动检测桌面，则重新设置
                if (ViewModelLocator.GetInstance().VisualizerNavigationViewModel.IsCheckAutoCrop && ViewModelLocator.GetInstance().VisualizerNavigationViewModel.IsSetDesktopDetectMode)
                {
                    ViewModelLocator.GetInstance().IVideoManagerService.SetCroppingStyle(this.curVisualModel.Key, CroppingEnum.AutomaticDesktop, false);
                }
            }
        }

        /// <summary>
        /// 显示文件夹列为开
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowFolderChecked(EventCommandParameter parameter)
        {
            // Showing the folder column moves the quit button 35 down from the top.
            this.SHFolderCol = 1;
            QuitBtnMargin = new Thickness(0, 35, 0, 0);
        }
        /// <summary>
        /// 显示文件夹列为关
        /// </summary>
        /// <param name="parameter"></param>
        private void HideFolderChecked(EventCommandParameter parameter)
        {
            this.SHFolderCol = 0;
            // The quit button margin changes only in split screen, to 75 from the top. Otherwise
            // it keeps its previous margin.
            if (isSplitScreen)
            {
                QuitBtnMargin = new Thickness(0, 75, 0, 0);
            }
        }
        /// <summary>
        /// 全屏事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VPFullScreenEvent(object sender, VPFullScreenEventArg e)
        {
            // Only the first sub-item of the first parent has its sub camera initialized again.
            var temp = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();
            switch (e.SoltarixDisplayType)
            {
                // Full screen widens the angle path margin to 40. It gives the toolbar a 60 left
                // inset only if the toolbar button is checked, and sets up the sub camera with the
                // first listed device and the flag set to true.
                case SoltarixDisplayType.FullScreen:
                    FullSreenUCVisibility = Visibility.Visible;
                    AnglePathMargin = new Thickness(40, 0, 0, 0);
                    //设置工具栏的位置
                    if (view != null && view.ShowToolBarBtn.IsChecked.Value)
                    {
                        SetToolBDMargin(new Thickness(60, 20, 20, 20));
                    }
                    IsOverScreen = true;
                    if (temp != null && PIPCamera.IsSubCameraVisible)
                    {
                        temp.InitilizationSubCamera(DeviceListOps.Instance.DeviceList.FirstOrDefault(), true);
                    }
                    break;
                // Normal mode puts back the 10 left margin and a 20 margin on every side without
                // checking the toolbar button. It sets up the sub camera again with the flag set
                // to false. Other display types change nothing.
                case SoltarixDisplayType.Normal:
                    FullSreenUCVisibility = Visibility.Collapsed;
                    AnglePathMargin = new Thickness(10, 0, 0, 0);
                    SetToolBDMargin(new Thickness(20, 20, 20, 20));
                    IsOverScreen = false;
                    if (temp != null && PIPCamera.IsSubCameraVisible)
                    {
                        temp.InitilizationSubCamera(DeviceListOps.Instance.DeviceList.FirstOrDefault(), false);
                    }
                    break;
            }
        }
        /// <summary>
        /// 页面加载的时候
        /// </summary>
        /// <param name="parameter"></param>
        private void Loaded(EventCommandParameter parameter)
        {
            // Keeps the view passed in as the command parameter. The as cast gives null for any
            // other type, and later uses of view depend on it.
            view = parameter.Parameter as SoltaRix.Views.VisualizerView;
            XPopIsStaysOpen = true;
            //设置aerial可见性
            InitAerial();
            InitStopMotion();
        }

        /// <summary>
        /// 设置可视化界面的工具栏Margin
        /// </summary>
        public void SetToolBDMargin(Thickness margin)
        {
            try
            {
                // The first parent's first sub-item always receives the margin. A second panel
                // also receives it in these cases: index 1 for TopBottomSplit with 2 parents,
                // index 2 for SameFourSplit with 4 parents, and index 1 for UnSameFourSplit with 2
                // parents. Any other layout or parent count updates only the first panel.
                if (VisualizerModels != null && VisualizerModels.Count > 0)
                {
                    if (VisualizerModels[0].SubItems != null && VisualizerModels[0].SubItems.Count > 0)
                        VisualizerModels[0].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    if (this.PreviewType == VisualPreviewEnum.TopBottomSplit && VisualizerModels.Count == 2)
                    {
                        VisualizerModels[1].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                    else if (this.PreviewType == VisualPreviewEnum.SameFourSplit && VisualizerModels.Count == 4)
                    {
                        VisualizerModels[2].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                    //2跟4分屏操作除了第一个，还要跟新第2个
                    else if (this.PreviewType == VisualPreviewEnum.UnSameFourSplit && VisualizerModels.Count == 2)
                    {
                        VisualizerModels[1].SubItems.FirstOrDefault().ToolBDMargin = margin;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with message and stack trace and are not rethrown, so a
                // panel without SubItems only skips the update.
                LogHelper.LogError("SetToolBDMargin eror:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 隐藏工具栏
        /// </summary>
        /// <param name="parameter"></param>
        private void HideToolBar(EventCommandParameter parameter)
        {
            // A hidden toolbar leaves an even 20 margin on every side.
            SetToolBDMargin(new Thickness(20, 20, 20, 20));
        }
        /// <summary>
        /// 显示工具栏
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowToolBar(EventCommandParameter parameter)
        {
            // A shown toolbar needs a 60 left inset, the same value used for full screen.
            SetToolBDMargin(new Thickness(60, 20, 20, 20));
        }
        /// <summary>
        /// 退出全屏
        /// </summary>
        /// <param name="parameter"></param>
        private void QuitFullScreen(EventCommandParameter parameter)
        {
            //退出全屏
            QuitBtnVisible = Visibility.Collapsed;
            // Hides the quit button and shows the header again. Full-screen visibility and toolbar
            // margins are left unchanged.
            VisualMainViewModel visualMainVM = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel;
            visualMainVM.HeaderVisible = Visibility.Visible;
        }
        /// <summary>
        /// 设置所有的model选中为false
        /// </summary>
        public void SetAllUnSelected()
        {
            // Clears IsSelected on every sub-item of every parent and skips parents whose SubItems
            // is null.
            if (VisualizerModels == null)
                return;
            foreach (VisualizerModel parentModel in VisualizerModels)
            {
                if (parentModel.SubItems != null)
                {
                    foreach (var item in parentModel.SubItems)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// 当画中画为video的情况下
        /// </summary>
        /// <param name="parameter"></param>
        private void SubCameraSelectChanged(EventCommandParameter parameter)
        {

            // Both a removed and an added device are required. Unlike SelectCamera, devices are
            // matched by VID and PID rather than Key.
            SelectionChangedEventArgs args = parameter.EventArgs as SelectionChangedEventArgs;
            if (args.RemovedItems.Count > 0 && args.AddedItems.Count > 0)
            {
                var preDev = args.RemovedItems[0] as DeviceModel;
                var curDev = args.AddedItems[0] as DeviceModel;
                DeviceListOps listOp = ViewModels.VideoManager.DeviceListOps.Instance;
                if (preDev.Equals(curDev))
                    return;
                var preMainDev = listOp.DeviceList?.Where(o => o.CurrentDevice.VID == preDev.VID && o.CurrentDevice.PID == preDev.PID).FirstOrDefault();
                // The new sub camera must be a device whose type is not Main; if none matches,
                // nothing changes.
                var curMainDev = listOp.DeviceList?.Where(o => { return o.CurrentDevice.VID == curDev.VID && o.CurrentDevice.PID == curDev.PID && (o.CurrentDevice.DeviceType != DeviceTypeEnum.Main); }).FirstOrDefault();
                if (curMainDev == null)
                    return;
                //关闭之前的设备
                if (preMainDev != null && preMainDev.VideoFrame != null)
                {
                    // The previous sub camera is closed only if it has a video frame and is not
                    // the device shown in CurVisualModel.
                    if (preMainDev.CurrentDevice.Key != CurVisualModel.Key)
                    {
                        preMainDev.CloseCamera();
                        DeviceListOps.Instance.SetRGBDrawStatus(preMainDev.CurrentDevice.Key, false);
                    }
                }

                // Clears the old sub camera frame before the new device is opened.
                PIPCamera.SubCameraFrame = null;
                // Opens with width, height and format index all 0. A false result is only logged.
                if (curMainDev != null && !curMainDev.OpenCamera(0, 0, 0))
                {
                    LogHelper.LogInfo("Visual switch subcamera to open");
                }
                //设置框框
                if (curMainDev != null)
                {
                    DeviceListOps.Instance.SetRGBDrawStatus(curMainDev.CurrentDevice.Key, true);
                }
            }
        }

        /// <summary>
        /// Byte转16进制字符串
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public string byte2HexString(Byte[] bytes)
        {
            // Writes each byte as two lowercase hex digits. For example, bytes 0x0A and 0xFF give
            // "0aff", and an empty array gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (Byte b in bytes)
            {
                sb.AppendFormat("{0:x2}", b);
            }
            return sb.ToString();
        }

    }
}
