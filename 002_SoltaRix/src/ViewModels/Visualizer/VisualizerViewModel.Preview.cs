/*
 * Builds and feeds the visualizer's preview area. InitializePreview seeds VisualizerModels through
 * CreateData, which creates a root model whose SubItems hold one camera model keyed by the
 * selected device (key 0 when none is selected). It then opens the preview for that key and
 * applies toolbar state. Frame events then arrive at RefreshView. While IsVideoShowing is false, a
 * frame from the selected device switches into normal preview through IntoPreviewNormal, refreshes
 * the device lists and sets IsVideoShowing. After that, each frame goes to the sub-items with a
 * matching key, and the shared AerialModel and PIPCamera are kept in step.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.EventHandlers.VisualizerPanel;
using SoltaRix.Models.VideoManager;
using SoltaRix.Models.Visualizer;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SoltaRix.ViewModels.ToolBar;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.ViewModels.Services.Visualizer;
using LanleVel.Log;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {

        /// <summary>
        /// The constructor does no set-up; the model tree and preview are prepared by
        /// InitializePreview.
        /// </summary>
        public VisualizerViewModel()
        {
        }

        /// <summary>
        /// Order matters here: the model tree must exist before the render service opens the
        /// preview and before CurVisualModel is picked from it.
        /// </summary>
        private void InitializePreview()
        {
            var ops = DeviceListOps.Instance;
            // Stays 0 when no device is selected, so the seeded camera model and the opened
            // preview both use key 0.
            int key = 0;
            if (ops.CurSelectedDevice != null)
            {
                key = ops.CurSelectedDevice.CurrentDevice.Key;
            }
            CreateData(ops, key);

            var renderOption = IocContainer.Resolve<IRenderVisulizerOptionSvc>();
            // Opens the preview for the same key the seeded camera model carries, so frames for
            // that key match it in RefreshView.
            renderOption.OpenPreview(key);

            CommonMainViewModel vm = ViewModelLocator.GetInstance().CommonMainViewModel;
            // Every toolbar and view step sits in this try, so one failure skips the rest, and the
            // exception is only logged.
            try
            {
                ToolBarViewModel toolBarView = ViewModelLocator.GetInstance().ToolBarViewModel;
                SetToolBar(toolBarView);
                // Reads the draw settings from the toolbar view model's ToolBarParameter just
                // after the toolbar is bound.
                SetDrawType(toolBarView.ToolBarParameter);

                // The margin is changed only when the view exists and its toolbar toggle is
                // checked; otherwise the current margin stays.
                if (view != null && view.ShowToolBarBtn.IsChecked.Value)
                    SetToolBDMargin(new Thickness(60, 20, 20, 20));

                // The null-conditional chain yields null if the tree or its first SubItems is
                // empty, rather than throwing.
                this.CurVisualModel = VisualizerModels?.FirstOrDefault()?.SubItems?.FirstOrDefault();

                if (this.view != null)
                {
                    view.HideFolderBtn.IsChecked = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }
        }

        #region Properties

        #region FormProperty

        #region AreaCapture

        /// <summary>
        /// The fields below back the view's bindable state; each starts with the value the preview
        /// shows before any user action.
        /// </summary>
        private System.Windows.Visibility areaCaptureVisible = System.Windows.Visibility.Collapsed;

        #endregion

        #region ControlDockPosition

        private ObservableCollection<DeviceModel> mainDeives = new ObservableCollection<DeviceModel>();

        #endregion

        #region FullSceen Properties

        private Thickness quitBtnMargin = new Thickness(0, 35, 0, 0);
        private Thickness anglePathMargin = new Thickness(10, 0, 0, 0);
        private Visibility fullSreenUCVisibility = Visibility.Collapsed;
        #endregion

        #region IsOverScreen

        private int sHFolderCol = 1; // 截图文件夹显示列数
        private bool isOverScreen = false;
        private bool isOpenMouseForFigTrans = true;

        #endregion

        #region Custom Cursor
        private System.Windows.Visibility customInkcanvasVisibility = System.Windows.Visibility.Visible;
        #endregion

        #region Magnifier
        private System.Windows.Visibility whiteCanvasVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility magnifierVisibility = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Zoom factor of the magnifier, starting at 2, with its left and top offsets both starting
        /// at 100.
        /// </summary>
        private int magnifierScale = 2;
        private double magnifierLeft = 100;
        private double magnifierTop = 100;
        private bool isCanvasEdit = false;
        #endregion

        #region Curtain
        private System.Windows.Visibility curTainVisible = System.Windows.Visibility.Collapsed;
        /// <summary>
        /// Starts at 3; this value belongs to the curtain settings.
        /// </summary>
        private int disappearTime = 3;
        private AerialModel aerialModel = new AerialModel();
        #endregion

        #region SplitLines

        private ObservableCollection<string> splitLineModels = new ObservableCollection<string>();

        #endregion

        #region Marking box

        private System.Windows.Visibility figureMaskVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility ellispeMaskVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility rightMaskVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility downMaskVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility leftMaskVisible = System.Windows.Visibility.Collapsed;
        private System.Windows.Visibility upMaskVisible = System.Windows.Visibility.Collapsed;

        #endregion

        #endregion

        #region Data

        /// <summary>
        /// Normal is the mode RefreshView checks before it updates the AerialModel sizes.
        /// </summary>
        private VisualPreviewEnum previewType = VisualPreviewEnum.Normal;

        private bool isNormalType = true;

        #endregion

        #region PIPCamera

        private VisualPIPCameraModel pIPCamera = new VisualPIPCameraModel();

        #endregion

        #region VisualizerPanel

        private ObservableCollection<VisualizerModel> visualizerModels = new ObservableCollection<VisualizerModel>();

        #endregion

        #region Background layer

        private SolidColorBrush backBrush = Brushes.Black;

        #endregion

        #region QuitButton

        private Visibility quitBtnVisible = Visibility.Visible;

        #endregion

        #region WhiteBorder

        private bool isWhiteBorder = false;

        #endregion

        #region ToolBar of Preview

        private bool isShowToolBar = true;

        #endregion

        #region Folder Switch

        private bool isShowFolderChecked = false;

        #endregion

        #region InkCanvas

        #region Background

        private SolidColorBrush canvasGridBackground = Brushes.Transparent;

        #endregion

        #region MainGrid Background

        /// <summary>
        /// Black at opacity 0.01, so the main grid has a brush yet looks almost fully see-through.
        /// </summary>
        private SolidColorBrush mainGridBackground = new SolidColorBrush()
        {
            Color = Colors.Black,
            Opacity = 0.01
        };

        #endregion

        #endregion

        #endregion

        #region Parameter

        #region System

        #region DefaultQuitBtnColWidth

        private double leftToolBarWidth = 40; //顶部除中间按钮外的间距
        private double shBtnWidth = 30; //补上常规和截图之间的两个列宽度
        private double shBtnHeight = 26;
        private double quitBtnColWidth = 58;//顶部最右侧的切换按钮的宽度，2017-07-07优化顶部切换按钮变星星样式。
        #endregion

        #region Is first click the mouse
        /// <summary>
        /// Starts true, so the first mouse click can be told apart from later ones.
        /// </summary>
        private bool isFirstClick = true;
        #endregion
        #endregion

        #region Function operation parameters
        private bool isOpmationSize = false;
        /// <summary>
        /// Starts at the default point (0,0) until a first position is stored.
        /// </summary>
        private System.Windows.Point prePoint = default(System.Windows.Point);
        #endregion

        #region Visualizer Preview Ops

        /// <summary>
        /// Refresh the view automatically.
        /// </summary>
        /// <param name="sender">Device model.</param>
        /// <param name="e">Frame source of the preview window.</param>
        private void RefreshView(object sender, RefreshViewEventArg e)
        {
            // Any exception thrown while a frame is handled is logged with its message and stack
            // trace and dropped, so the frame source keeps calling.
            try
            {
                var ops = DeviceListOps.Instance;
                // With no devices known, frames are ignored in both modes.
                if (ops.DeviceList == null || ops.DeviceList.Count <= 0)
                    return;
                if (!this.IsVideoShowing)
                {
                    int key = 0;
                    //获取当前选中的设备
                    if (ops.CurSelectedDevice != null)
                    {
                        key = ops.CurSelectedDevice.CurrentDevice.Key;
                    }
                    // Runs on every frame while video is not yet showing, even for frames from
                    // other devices.
                    SetAerialStatus(!AerialModel.IsDisableAerial, key);

                    // Only a frame from the selected device switches into preview; frames from
                    // other devices are dropped until that happens.
                    if (key == e.Key)
                    {
                        IntoPreviewNormal(ops, e.Key);

                        if (ops.DeviceList != null)
                        {
                            //更新视频设备链表
                            ViewModelLocator.GetInstance().StatusBarViewModel.MainDeviceCollection.Clear();
                            // Both device lists are cleared and refilled in DeviceList order, so
                            // each mirrors the current device set and none keeps a stale entry.
                            foreach (var device in ops.DeviceList)
                            {
                                ViewModelLocator.GetInstance().StatusBarViewModel.MainDeviceCollection.Add(device.CurrentDevice);
                            }
                            this.MainDevices.Clear();
                            foreach (var device in ops.DeviceList)
                            {
                                this.MainDevices.Add(device.CurrentDevice);
                            }
                            // Runs only after both lists have been refilled.
                            SetSelectedDevice(ops);
                        }

                        // The show event goes out before IsVideoShowing is set; once the flag is
                        // true, later frames take the branch below.
                        EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg() { IsShow = true });
                        this.IsVideoShowing = true;
                    }
                }
                else
                {
                    // If the model tree is empty, frames are dropped even while video is showing.
                    if (VisualizerModels != null && VisualizerModels.Count > 0)
                    {
                        this.IsVideoShowing = true;
                        if (e.ImageFrame != null)  //防止拔掉设备后，控件销毁未及时返回，导致e.ImageFrame为空，影响PIP切换
                        {
                            // The picture-in-picture camera gets the frame only when its
                            // sub-device has the frame's key and the frame is not from a
                            // CaptureVideo device.
                            if (e.DeviceType != PixMode.CaptureVideo && PIPCamera.CurSubDevice != null && PIPCamera.CurSubDevice.Key == e.Key)
                            {
                                PIPCamera.SubCameraFrame = e.ImageFrame;
                            }
                            // A frame can reach more than one sub-item, because every model whose
                            // Key equals the frame key is refreshed.
                            foreach (VisualizerModel vm in this.VisualizerModels)
                            {
                                foreach (VisualizerModel m in vm.SubItems)
                                {
                                    // Sub-items with IsFreenZeenVideo set receive no new frame and
                                    // no size update.
                                    if (m.Key == e.Key && !m.IsFreenZeenVideo)
                                    {
                                        // The size is written only when it differs, so the change
                                        // flags below are raised once for each resolution change
                                        // and not on every frame.
                                        if (m.OriginalWidth != e.ViewWidth || m.OriginalHeight != e.ViewHeight)
                                        {
                                            m.OriginalWidth = e.ViewWidth;
                                            m.OriginalHeight = e.ViewHeight;
                                            // Only ImageRenderVisualModel sub-items are flagged;
                                            // other model types just take the new size.
                                            if (m is ImageRenderVisualModel)
                                                m.IsOriginalSizeChanged = true;
                                            // The aerial view follows size changes only in Normal
                                            // preview mode.
                                            if (this.PreviewType == VisualPreviewEnum.Normal)
                                            {
                                                // On the first size the stored main size is 0, so
                                                // the scale step is skipped to avoid dividing by
                                                // zero. Later, a change from 960 to 1920 wide sets
                                                // DeltaOriginalScaleX to 1920 / 960 = 2.
                                                if (AerialModel.MainOriginalWidth != 0 && AerialModel.MainOriginalHeight != 0)
                                                {
                                                    AerialModel.DeltaOriginalScaleX = e.ViewWidth / AerialModel.MainOriginalWidth;
                                                    AerialModel.DeltaOriginalScaleY = e.ViewHeight / AerialModel.MainOriginalHeight;
                                                    LogHelper.LogInfo("Init Aerial size and scale");
                                                }
                                                // The new size is stored after the ratio is taken,
                                                // since the ratio needs the old value as its
                                                // divisor.
                                                AerialModel.MainOriginalWidth = e.ViewWidth;
                                                AerialModel.MainOriginalHeight = e.ViewHeight;
                                                AerialModel.DevKey = e.Key;
                                                AerialModel.FrameSource = e.ImageFrame;
                                                AerialModel.IsOriginalSizeChanged = true;
                                            }

                                        }
                                        // The aerial view follows the live frame whenever aerial
                                        // display is on, even when the size is unchanged.
                                        if (!AerialModel.IsDisableAerial && AerialModel != null)
                                        {
                                            AerialModel.FrameSource = e.ImageFrame;
                                        }

                                        // Each matching model draws the frame only after its size
                                        // fields are current.
                                        m.RefreshView(e.ImageFrame);
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError("RefreshView error:" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }



        /// <summary>
        /// Puts the preview in a single-cell layout showing device key. If the tree is empty it
        /// builds the root and a camera model with the device's capabilities. Otherwise it
        /// retargets the first existing sub-item to that device. After that it sets Normal mode,
        /// loads sub cameras and picks the picture-in-picture device.
        /// </summary>
        private void IntoPreviewNormal(DeviceListOps ops, int key)
        {
            try
            {
                // Row and Col are both set to 1, for one preview cell.
                Row = 1;
                Col = 1;
                if (VisualizerModels == null || VisualizerModels.Count <= 0)
                {
                    var root = CreateVisualizer();
                    root.SubItems = new ObservableCollection<VisualizerModel>();
                    VisualizerModels.Add(root);

                    //2017-07-09：预览区域报错，预览是摄像头时报错，预览是非摄像头时正常，此处查明原因为修改软件启动状态下，拔设备问题。
                    if (key >= 0)
                    {
                        // If the key matches no listed device, for example after a device was
                        // unplugged, only the empty root is added.
                        var curDev = ops.DeviceList?.Where(o => o.CurrentDevice.Key == key)?.FirstOrDefault();
                        if (curDev != null)
                        {
                            var cam = CreateVisualizer(true);
                            cam.Key = key;
                            cam.SDevie = curDev?.CurrentDevice;
                            cam.IsSelected = true;
                            cam.IsVideoModel = true;
                            cam.DeviceVid = curDev?.CurrentDevice.VID;
                            cam.DevicePid = curDev?.CurrentDevice.PID;
                            // Each control's visibility follows the device's capability flag:
                            // Visible when supported, Collapsed otherwise.
                            cam.LampVisible = curDev.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                            cam.BrightnessVisible = curDev.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                            cam.BackLightVisible = curDev.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                            cam.IsDeviceScale = curDev.IsDeviceScale;
                            cam.IsShowFous = curDev.IsFocusAvailability;
                            cam.Resolutions = curDev?.ResolutionCollection;
                            cam.CurResolution = curDev?.CurrentResolution;
                            VisualizerModels.FirstOrDefault().SubItems.Add(cam);
                        }
                    }
                }
                else
                {
                    // Only the first sub-item of the first root is retargeted; any other sub-items
                    // are left unchanged.
                    var dev = ops.DeviceList.Where(o => o.CurrentDevice.Key == key)?.FirstOrDefault();
                    var visualModel = VisualizerModels.FirstOrDefault()?.SubItems?.FirstOrDefault();
                    visualModel.Key = key;
                    visualModel.IsVideoModel = true;
                    visualModel.IsSelected = true;
                    // Key and selection are always updated, but the capability fields are copied
                    // only when the device is found; otherwise the old values remain.
                    if (dev != null)
                    {
                        visualModel.IsShowFous = dev.IsFocusAvailability;
                        visualModel.Resolutions = dev?.ResolutionCollection;
                        visualModel.CurResolution = dev?.CurrentResolution;
                        visualModel.LampVisible = dev.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                        visualModel.BrightnessVisible = dev.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                        visualModel.BackLightVisible = dev.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                        visualModel.IsDeviceScale = dev.IsDeviceScale;
                    }

                }
                this.PreviewType = VisualPreviewEnum.Normal;
                // Called only after PreviewType is Normal and the main camera model is set up.
                LoadSubCameras();

                // The first non-CaptureVideo device in list order becomes the picture-in-picture
                // source. With none, a new empty DeviceModel is used so CurSubDevice is not null.
                var cmd = ops.DeviceList?.Where(o => o.CurrentDevice.DeviceType != PixMode.CaptureVideo)?.FirstOrDefault();
                if (cmd != null)
                {
                    this.PIPCamera.CurSubDevice = cmd.CurrentDevice;
                }
                else
                {
                    this.PIPCamera.CurSubDevice = new DeviceModel();
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError(e.StackTrace);
            }
        }

        /// <summary>
        /// Seeds the tree only when it is empty, so a repeat call leaves existing models alone. The
        /// seeded camera model gets just its key and flags. Its resolutions and lamp, brightness
        /// and backlight settings are filled in by the else branch of IntoPreviewNormal when the
        /// first frame for that key arrives.
        /// </summary>
        private void CreateData(DeviceListOps ops, int key)
        {
            Row = 1;
            Col = 1;
            if (VisualizerModels.Count <= 0)
            {
                var root = CreateVisualizer();
                root.SubItems = new ObservableCollection<VisualizerModel>();
                VisualizerModels.Add(root);

                // InitializePreview passes 0 or a selected device's key here, so this guard lets
                // it add the camera model.
                if (key >= 0)
                {
                    var cam = CreateVisualizer(true);
                    cam.Key = key;
                    cam.IsSelected = true;
                    cam.IsVideoModel = true;
                    VisualizerModels.FirstOrDefault().SubItems.Add(cam);
                }
            }
        }

        #endregion

        #endregion

    }
}
