/*
 * Handles the camera preview of the visualizer: dragging with the mouse or by touch pans the
 * current video item, the mouse wheel zooms it, and rotate, flip and mirror choices go either to
 * the device through CamSDKHelper or to the item's own SetAngle, Mirror and Flip. Each of these
 * paths also keeps the aerial overview (AerialModel) in step, through its offsets, scale, angle
 * and image scale, and SetAerialVisible decides whether the overview shows. Dragging needs a fixed
 * call order: a button-down or touch-down stores prePoint and sets the static isStartMoving flag,
 * each move pans by the distance from prePoint and then moves prePoint, and an up event clears the
 * flag. The brightness, device-scale and lamp handlers read ranges with camGetVideoParameter and
 * write new values back on a background task. Most handlers find their target with GetItemById and
 * index DeviceListOps.Instance.DeviceList by the item's Key.
 */
using LanleVel.MVVM.Framework;
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Enums.VP;
using SoltaRix.Controls;
using SoltaRix.Models.Visualizer;
using System.Diagnostics;
using SoltaRix.Enums;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.Helpers;
using LanleVel.Log;
using SoltaRix.Views;
using System.Windows.Threading;
using SoltaRix.Models;
using System.Threading.Tasks;
using SoltaRix.Models.NavigationBar;
using SoltaRix.EventHandlers.NavigationBar;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        /// <summary>
        /// Turns an open or close request into the overview's Visibility. isOpmationSize is set by
        /// InitAerial and by a wheel zoom that lands on the minimum scale in SoftZoom, and any
        /// other zoom clears it.
        /// </summary>
        private void SetAerialVisible(bool isOpen)
        {
            if (isOpen)
            {
                // In the 100% start view the overview is Hidden and keeps its layout space. It
                // becomes Visible only in USB mode, where its frames are drawn (DeviceListOps),
                // when it is not disabled. Otherwise an open request leaves the visibility as it was.
                if (isOpmationSize)
                {
                    AerialModel.AerialVisible = Visibility.Hidden;
                }
                else
                {
                    if (App.DevieStateEnum == DevieStateEnum.USB && !AerialModel.IsDisableAerial)
                    {
                        AerialModel.AerialVisible = Visibility.Visible;
                    }
                }
            }
            else
            {
                // A close request always collapses the overview, whatever the device state or the
                // size flag, so it also gives up its layout space.
                AerialModel.AerialVisible = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Unlike the other handlers, this one matches the device by CurrentDevice.Key rather than
        /// by list index. If the list is null or empty, or no device has that key, nothing changes.
        /// Scale devices and AP/STA modes force the overview closed and RGB drawing off, whatever
        /// isOpen says.
        /// </summary>
        private void SetAerialStatus(bool isOpen, int devKey)
        {
            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                MainDevice mDevice = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == devKey);
                if (mDevice != null)
                {
                    if (mDevice.IsDeviceScale || App.DevieStateEnum == DevieStateEnum.AP || App.DevieStateEnum == DevieStateEnum.STA) //等比缩放设备 或 AP STA工作模式时
                    {
                        SetAerialVisible(false);
                        DeviceListOps.Instance.SetRGBDrawStatus(devKey, false);
                    
                
                    }
                    else
                    {
                        SetAerialVisible(isOpen);
                        if (isOpen)
                            DeviceListOps.Instance.SetRGBDrawStatus(devKey, isOpen);
                        else
                        {
                            // On close, RGB drawing is switched off only while the
                            // picture-in-picture sub camera is hidden. A visible sub camera keeps
                            // drawing frames even though the overview collapses.
                            if (!PIPCamera.IsSubCameraVisible)
                                DeviceListOps.Instance.SetRGBDrawStatus(devKey, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any existing StopMotionViewModel with a fresh instance.
        /// </summary>
        private void InitStopMotion()
        {
            StopMotionViewModel = new StopMotionViewModel();
        }

        /// <summary>
        /// Sizes the overview border to 20% of the main window's current actual size, so a
        /// 1920x1080 window gives a 384x216 border. In WPF, ActualWidth and ActualHeight are 0
        /// until layout has run, so the border would then be 0 too.
        /// </summary>
        private void InitAerial()
        {
            var w = Application.Current.MainWindow.ActualWidth;
            var h = Application.Current.MainWindow.ActualHeight;

            AerialModel.AerialBorderWidth = 0.2 * w;
            AerialModel.AerialBorderHeight = 0.2 * h;

            // A stored value of 0 enables the overview, and any other value disables it.
            if (App.SoftwareModel.IsDisableAerial == 0)
            {
                AerialModel.IsDisableAerial = false;
            }
            else
            {
                AerialModel.IsDisableAerial = true;
            }

            // Starting with the size flag set means the first open request leaves the overview
            // Hidden rather than Visible.
            isOpmationSize = true;//初始状态
        }


        /// <summary>
        /// Reloads the label of every rotate option from the current language package, using its
        /// DisplayKey. It walks top-level models, then their sub items, then their rate models, and
        /// skips null collections on the way.
        /// </summary>
        private void UpdateRotateText()
        {
            if (VisualizerModels != null && VisualizerModels.Count > 0)
            {
                foreach (var item in VisualizerModels)
                {
                    if (item.SubItems != null)
                    {
                        foreach (var itemSub in item.SubItems)
                        {
                            if (itemSub.WRateModels != null)
                            {
                                foreach (var rateItem in itemSub.WRateModels)
                                {
                                    rateItem.DisplayName = LanguageHelper.CurrentPackage[rateItem.DisplayKey];
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Brings the selected rotate option in line with the item's actual rotation. Here item.Key
        /// is a list index, and the check Count &gt;= Key + 1 keeps it in range, so Key 2 needs at
        /// least three devices.
        /// </summary>
        public void OpenRotateSet(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            if (item == null)
                return;

            if (item.IsVideoModel)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                {
                    var m = DeviceListOps.Instance.DeviceList[item.Key];
                    if (m.IsDeviceRotate)
                    {
                        // For devices that rotate in hardware, the SDK reports the rotation as an
                        // int. It is matched by casting each option's RateEnum. If no option
                        // matches, CurRotate becomes null.
                        int value = CamSDKHelper.camGetRotate(item.Key);

                        item.CurRotate = item.WRateModels.FirstOrDefault(o => (int)o.RateEnum == value);
                    }
                    else
                    {
                        // For other devices, the angle comes from the item's own state, the same
                        // state that SetDeviceRate changes through SetAngle, Mirror and Flip.
                        var curAngle = item.GetCurrentAngleByKey(item.Key);
                        item.CurRotate = item.WRateModels.FirstOrDefault(o => o.RateEnum == curAngle);
                    }
                }
            }
        }

        /// <summary>
        /// Static, so every instance shares it. It is true from a down event on a video item until
        /// an up event on one, and the move handlers pan only while it is set.
        /// </summary>
        static bool isStartMoving { get; set; }

        /// <summary>
        /// Subscribes to the overview control's rectangle drags and raises IsOffsetChanged, so the
        /// first offset is applied once the control has loaded.
        /// </summary>
        public void AerialLoad(EventCommandParameter parameter)
        {
            var rect = parameter.Sender as AerialUc;
            rect.RectMouseMoveSize += AerialRectMouseMoveSize;
            AerialModel.IsOffsetChanged = true;
        }

        /// <summary>
        /// Moves the main view when the user drags the rectangle in the overview, in Normal preview
        /// only. Unlike SoftMove, it passes false as OffsetView's first argument, and it ignores
        /// any values OffsetView writes back to x and y.
        /// </summary>
        private void AerialRectMouseMoveSize(Controls.AerialViewActionModel model, object sender)
        {
            if (PreviewType == VisualPreviewEnum.Normal)
            {
                double x = model.OffsetX;
                double y = model.OffsetY;
                if (CurVisualModel != null)
                    CurVisualModel.OffsetView(false, ref x, ref y);
            }
        }

        /// <summary>
        /// Ends a touch drag. A release over an unknown id or over a non-video item leaves
        /// isStartMoving set.
        /// </summary>
        private void M_PreviewTouchUp(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            if (item == null)
                return;

            if (!item.IsVideoModel) return;
            isStartMoving = false;
        }



        /// <summary>
        /// Ends a mouse drag, with the same video-item rule as the touch release.
        /// </summary>
        public void Mouse_Up(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            if (item == null)
                return;

            if (!item.IsVideoModel) return;
            isStartMoving = false;
        }

        /// <summary>
        /// Pans the item by the given pixel offsets unless isDisableSoftMove is set. OffsetView
        /// gets the offsets by ref, and the values it leaves behind drive the overview.
        /// </summary>
        private void SoftMove(double offsetX, double offsetY, VisualizerModel item)
        {
            if (item == null) return;
            if (!item.IsVideoModel) return;
            if (!isDisableSoftMove)
            {
                item.OffsetView(true, ref offsetX, ref offsetY);

                if (PreviewType == VisualPreviewEnum.Normal && !AerialModel.IsDisableAerial)
                {
                    if (AerialModel.AerialVisible == Visibility.Visible)
                    {
                        // The overview moves opposite to the image. If OffsetView leaves a 10 px
                        // rightward drag unchanged, DeltaOffsetX becomes -10.
                        AerialModel.DeltaOffsetX = -offsetX;
                        AerialModel.DeltaOffsetY = -offsetY;
                        AerialModel.IsOffsetChanged = true;
                    }
                }


            }
        }

        private void M_PreviewTouchMove(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var args = parameter.EventArgs as TouchEventArgs;
            var item = GetItemById(id);

            // Each delta is measured from the previous event's point and prePoint then moves
            // forward, so pans add up step by step. From (100,50) to (112,47) the pan is (12,-3).
            if (isStartMoving)
            {
                var point = args.GetTouchPoint(view).Position;
                double offsetX = point.X - prePoint.X;
                double offsetY = point.Y - prePoint.Y;
                SoftMove(offsetX, offsetY, item);
                prePoint = point;
            }
        }

        /// <summary>
        /// Mouse version of the touch move. It also needs the left button pressed, so a release the
        /// view never reported as Mouse_Up stops panning once the button is up.
        /// </summary>
        public void Mouse_Move(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var args = parameter.EventArgs as MouseEventArgs;
            var item = GetItemById(id);

            if (args.LeftButton == MouseButtonState.Pressed && isStartMoving)
            {
                var point = args.GetPosition(view);
                double offsetX = point.X - prePoint.X;
                double offsetY = point.Y - prePoint.Y;
                SoftMove(offsetX, offsetY, item);
                prePoint = point;
            }
        }

        /// <summary>
        /// Starts a touch drag on a video item by recording the touch point relative to view as the
        /// base for the first move delta.
        /// </summary>
        private void M_PreviewTouchDown(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            if (item == null)
                return;

            if (!item.IsVideoModel) return;
            var args = parameter.EventArgs as TouchEventArgs;
            prePoint = args.GetTouchPoint(view).Position;
            isStartMoving = true;

        }

        /// <summary>
        /// Starts a mouse drag only for a left-button press on a video item. Other buttons leave
        /// isStartMoving and prePoint untouched.
        /// </summary>
        public void Mouse_ButtonDown(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            if (item == null)
                return;

            if (!item.IsVideoModel) return;
            var args = parameter.EventArgs as MouseButtonEventArgs;
            if (args.LeftButton == MouseButtonState.Pressed)
            {
                prePoint = args.GetPosition(view);
                isStartMoving = true;
            }
        }

        /// <summary>
        /// Applies a software zoom step to a video item. It stops when there are no devices, when
        /// the key is past the list, or when the item is in one-to-one mode. item.SoftZoom returns
        /// the resulting scale and may rewrite delta by ref.
        /// </summary>
        private void SoftZoom(bool isNeedReset, VisualizerModel item, int type, double scaleDelta, double centerX, double centerY)
        {
            if (item == null)
                return;
            if (!item.IsVideoModel)
                return;
            if (item.IsSoftZoomDisabled) return;    //文档设备 屏蔽缩放

            if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
            {
                if (item.Key > DeviceListOps.Instance.DeviceList.Count - 1)
                    return;
                if (item.IsOneToOne)
                    return;
                double delta = scaleDelta;
                double realScale = item.SoftZoom(type, item.Key, ref delta);


                //小窗口
                if (PreviewType == VisualPreviewEnum.Normal && !AerialModel.IsDisableAerial)
                {
                    if (AerialModel.AerialVisible == Visibility.Visible)
                    {
                        // The overview shows the visible part of the image, so its scale is the
                        // inverse of the view scale. A 2x view gives an overview scale of 0.5.
                        AerialModel.Scale = 1 / realScale;
                        AerialModel.IsScaleChanged = true;
                    }
                }
                // The reset happens only when the returned delta exactly equals MinScale and the
                // caller asked for it. Any other zoom clears isOpmationSize, so a later open
                // request may show the overview.
                if (delta == item.MinScale && isNeedReset)
                {
                    item.ResetLocaltionByKey(item.Key);
                    AerialModel.IsResetLoaltion = true;
                    isOpmationSize = true;//以100%视图重置为初始值的操作 此时 坐标会重置为左上角方式
                }
                else
                {

                    isOpmationSize = false;
                }
                if (item.IsDeviceScale)
                {
                    SetAerialVisible(false);
                }
                else
                {
                    // When the overview is disabled this passes false, which collapses it.
                    // Otherwise it asks for it to be opened.
                    SetAerialVisible(AerialModel.IsDisableAerial == false);
                }

            }
        }

        /// <summary>
        /// Turns a wheel event into one zoom step. Only the sign of the wheel delta matters: a
        /// usual notch of +120 gives 0.06, so type 1 with factor 1.1. Zero or a negative delta
        /// gives type -1 with factor 0.9. The reset flag is true, so zooming out to the minimum
        /// also resets the position.
        /// </summary>
        public void Mouse_ScaleChanged(EventCommandParameter parameter)
        {


            string id = parameter.Parameter.ToString();
            var args = parameter.EventArgs as MouseWheelEventArgs;

            if (args == null)
                return;
            double scaleDelta = args.Delta / 2000.0;

            if (string.IsNullOrEmpty(id))
                return;

            var item = GetItemById(id);
            SoftZoom(true, item, scaleDelta > 0 ? 1 : -1, scaleDelta > 0 ? 1.1 : 0.9, 0, 0);
        }

        /// <summary>
        /// Copies the toolbar and button sizes from CtrSizeSvc into this view model's bound
        /// properties.
        /// </summary>
        public void InitCtrSize()
        {
            LeftToolBarWidth = CtrSizeSvc.LeftToolBarWidth;
            SHBtnHeight = CtrSizeSvc.SHBtnHeight;
            SHBtnWidth = CtrSizeSvc.SHBtnWidth;
        }





        /// <summary>
        /// Gives the rotation the preview renderer should apply. This is the selected rotate option
        /// only in Normal preview on a non-scale device, and Zero otherwise. In Normal preview it
        /// needs CurVisualModel and its CurRotate to be set.
        /// </summary>
        public P4WRateEnum GetSDLRotate()
        {
            if (PreviewType == VisualPreviewEnum.Normal)
            {
                if (CurVisualModel.IsDeviceScale)
                {
                    //当等比缩放设备打开时  预览不做变换
                    return P4WRateEnum.Zero;
                }
                else
                {
                    return CurVisualModel.CurRotate.RateEnum;
                }
            }
            else
            {
                return P4WRateEnum.Zero;
            }
        }



        /// <summary>
        /// While a recording runs (IsBegin true), every sub item's sub menu is disabled, and when
        /// recording ends they are enabled again.
        /// </summary>
        private void VideoRecordStatusChangedEvent(object sender, VideoRecordStatusChangedEventArg e)
        {
            if (VisualizerModels != null && VisualizerModels.Count > 0)
            {
                foreach (var item in VisualizerModels)
                {
                    foreach (var itemSub in item.SubItems)
                    {
                        itemSub.IsSubMenuDisabled = e.IsBegin;
                    }
                }
            }
        }


        /// <summary>
        /// Loads the device-scale slider range and current value using the SDK parameter pair (1,
        /// 3). An unknown id falls back to the first sub item of the first model.
        /// </summary>
        private void OpenScaleSet(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                {
                    var m = DeviceListOps.Instance.DeviceList[item.Key];
                    int para1 = 1;
                    int para2 = 3;
                    int flag = 0;
                    int min = 0; int max = 0; int val = 0; int defaultVal = 0;
                    // The list is indexed by item.Key, but the SDK call gets the device's
                    // CurrentDevice.Key. The ref locals start at 0, so any the call leaves
                    // untouched reach the item as 0.
                    CamSDKHelper.camGetVideoParameter(m.CurrentDevice.Key, para1, para2, ref min, ref max, ref val, ref defaultVal, ref flag);

                    item.MaxDeviceScale = max;
                    item.MinDeviceScale = min;
                    item.DeviceScale = val;
                }
            }
        }


        /// <summary>
        /// Sends the new device scale through the same parameter pair (1, 3) used to read it in
        /// OpenScaleSet.
        /// </summary>
        private void ScaleValueChanged(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                {
                    var m = DeviceListOps.Instance.DeviceList[item.Key];
                    int para1 = 1;
                    int para2 = 3;
                    int flag = 0;
                    // The value is copied before the task starts, so the background call sends the
                    // value as it was at this change, not whatever the slider shows later. The
                    // task is not awaited.
                    int toSetValue = item.DeviceScale;

                    Task.Factory.StartNew(() =>
                    {
                        CamSDKHelper.camSetVideoParameter(m.CurrentDevice.Key, para1, para2, toSetValue, flag);
                    });
                }
            }
        }
        /// <summary>
        /// Turns the selected option into SetDeviceRate's type code: Zero 0, Ninety 1,
        /// HundredEighty 2, TwoHundredSeventy 3, Flip 4 and Mirror 5. Any other value stays 0. The
        /// original parameter is passed on so SetDeviceRate finds the item again.
        /// </summary>
        private void SelectRotate(EventCommandParameter parameter)
        {
            string id = parameter.Parameter?.ToString();
            if (string.IsNullOrWhiteSpace(id)) return;

            VisualizerModel vm = GetItemById(id);
            if (vm == null)
            {
                vm = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }
            if (vm == null) return;

            int type = 0;
            switch (vm.CurRotate.RateEnum)
            {
                case P4WRateEnum.Zero: type = 0; break;
                case P4WRateEnum.Ninety: type = 1; break;
                case P4WRateEnum.HundredEighty: type = 2; break;
                case P4WRateEnum.TwoHundredSeventy: type = 3; break;
                case P4WRateEnum.Flip: type = 4; break;
                case P4WRateEnum.Mirror: type = 5; break;
            }

            SetDeviceRate(parameter.Parameter, type);
        }
        /// <summary>
        /// Applies a type code 0 to 5 to the item's device. An empty id means the first sub item of
        /// the first model. Any exception is caught and only its stack trace is logged.
        /// </summary>
        private void SetDeviceRate(object e, int type)
        {
            try
            {
                string id = e?.ToString();
                VisualizerModel v;
                if (string.IsNullOrEmpty(id))
                {
                    v = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
                }
                else
                {
                    v = GetItemById(id);
                }

                if (v == null) return;
                if (v.IsVideoModel)
                {
                    if (v.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= v.Key + 1)
                    {
                        var m = DeviceListOps.Instance.DeviceList[v.Key];
                        int devkey = m.CurrentDevice.Key;
                        // Devices that rotate in hardware get the type code unchanged, on a
                        // background task. This branch leaves the item's position and the overview
                        // alone.
                        if (m.IsDeviceRotate)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                CamSDKHelper.camSetRotate(devkey, type);
                            });
                        }
                        else
                        {
                            // Software path: codes 0 to 3 set 0, 90, 180 or 270 degrees. Code 4
                            // calls Mirror and code 5 calls Flip, both with angle 0. A code above
                            // 5 changes nothing here but still resets the position and sets the
                            // overview angle to 0.
                            int angle = 0;
                            if (type == 0)
                            {
                                angle = 0;
                                v.SetAngle(devkey, angle);
                            }
                            else if (type == 1)
                            {
                                angle = 90;
                                v.SetAngle(devkey, angle);
                            }
                            else if (type == 2)
                            {
                                angle = 180;
                                v.SetAngle(devkey, angle);
                            }
                            else if (type == 3)
                            {
                                angle = 270;
                                v.SetAngle(devkey, angle);
                            }
                            else if (type == 4)
                            {
                                angle = 0;
                                v.Mirror(devkey);
                            }
                            else if (type == 5)
                            {
                                angle = 0;
                                v.Flip(devkey);
                            }
                            // The position is reset after every software transform, so a pan made
                            // before rotating is dropped.
                            v.ResetLocaltionByKey(v.Key);
                            //小窗口
                            if (PreviewType == VisualPreviewEnum.Normal && !AerialModel.IsDisableAerial)
                            {
                                // The overview copies the transform. Code 4 negates its Y scale
                                // and code 5 its X scale, each with angle 0. Codes 0 to 3 restore
                                // a scale of 1 and take on the angle.
                                if (type == 4)
                                {
                                    AerialModel.ImageScaleX = 1;
                                    AerialModel.ImageScaleY = -1;
                                    AerialModel.Angle = 0;
                                }
                                else if (type == 5)
                                {
                                    AerialModel.ImageScaleX = -1;
                                    AerialModel.ImageScaleY = 1;
                                    AerialModel.Angle = 0;
                                }
                                else
                                {
                                    AerialModel.ImageScaleX = 1;
                                    AerialModel.ImageScaleY = 1;
                                    AerialModel.Angle = angle;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.LogError(ex.StackTrace);
            }
        }


        /// <summary>
        /// Refreshes the sub-menu state when it opens. With no devices, every sub item gets its
        /// camera settings and resolution disabled, lamp, brightness and backlight hidden, and
        /// focus and device scale turned off.
        /// </summary>
        private void OpenSubMenuChecked(EventCommandParameter parameter)
        {
            if (DeviceListOps.Instance.DeviceList == null || DeviceListOps.Instance.DeviceList.Count <= 0)
            {
                if (VisualizerModels != null)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var itemSub in item.SubItems)
                            {
                                itemSub.CameraSetEnabled = false;
                                itemSub.ResolutionEnabled = false;
                                itemSub.LampVisible = Visibility.Collapsed;
                                itemSub.BrightnessVisible = Visibility.Collapsed;
                                itemSub.BackLightVisible = Visibility.Collapsed;
                                itemSub.IsShowFous = false;
                                itemSub.IsDeviceScale = false;

                            }
                        }
                    }
                }
            }
            else
            {
                if (VisualizerModels != null)
                {
                    foreach (var item in VisualizerModels)
                    {
                        if (item.SubItems != null)
                        {
                            foreach (var itemSub in item.SubItems)
                            {
                                if (!itemSub.IsFreenZeenVideo)
                                {
                                    // Enables camera settings and resolution unless a stop-motion
                                    // capture already has shots. With StopMotion and ShotCount 3,
                                    // the flags stay as they were. Items marked IsFreenZeenVideo
                                    // are skipped.
                                    if (CurrentCaptureType != CaptureType.StopMotion || !(this.StopMotionViewModel.ShotCount > 0))
                                    {
                                        itemSub.CameraSetEnabled = true;
                                        itemSub.ResolutionEnabled = true;
                                    }
                                }
                            }
                        }
                    }
                }


                var m = GetSelectedItem();
                if (m == null)
                    return;


                // Refreshes the lamp state, the frequency and the lamp label of the selected item
                // before its device is looked up, so they update even when no device matches.
                m.SetLampState();
                m.GetFrequency();
                m.LampLevelText = GetLevelTextById(m.LampState);
                // Here the item's Key is compared with the device's CurrentDevice.Key, not used as
                // a list index. With no match, the capability flags below stay as they were.
                var item2 = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == m.Key);
                if (item2 == null || item2.CurrentDevice == null)
                    return;

                m.SDevie = item2.CurrentDevice;

                // With a single model, the selected item becomes CurVisualModel before the
                // device's lamp, backlight, brightness, focus and scale support is copied to it.
                // With several models, the same support is copied to the selected item only, and
                // CurVisualModel is left alone.
                if (VisualizerModels.Count == 1)
                {

                    CurVisualModel = m;

                    CurVisualModel.IsDeviceScale = item2.IsDeviceScale;
                    CurVisualModel.LampVisible = item2.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                    CurVisualModel.BackLightVisible = item2.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                    CurVisualModel.BrightnessVisible = item2.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                    CurVisualModel.IsShowFous = item2.IsFocusAvailability;


                    // Fit-screen is offered only while the overview is not Visible.
                    if (AerialModel.AerialVisible == Visibility.Visible)
                    {
                        CurVisualModel.FitScreenVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        CurVisualModel.FitScreenVisible = Visibility.Visible;
                    }






                    // Only a Normal capture turns rotate settings and soft zoom back on. Other
                    // capture types keep whatever those flags already hold.
                    if (CurrentCaptureType == CaptureType.Normal)
                    {
                        CurVisualModel.IsDisableRotateSet = false;
                        CurVisualModel.IsSoftZoomDisabled = false;
                    }
                }
                else
                {
                    m.LampVisible = item2.IsSupportLamp ? Visibility.Visible : Visibility.Collapsed;
                    m.BrightnessVisible = item2.IsSupportBrightness ? Visibility.Visible : Visibility.Collapsed;
                    m.BackLightVisible = item2.IsSupportBackLight ? Visibility.Visible : Visibility.Collapsed;
                    m.IsDeviceScale = item2.IsDeviceScale;
                    m.IsShowFous = item2.IsFocusAvailability;
                }
            }
        }
        /// <summary>
        /// Loads the brightness slider's value, default, minimum and maximum with the SDK parameter
        /// pair (0, 0). The default stored here is what ResetBrightness later restores.
        /// </summary>
        private void OpenBrughtnessSet(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                {
                    var m = DeviceListOps.Instance.DeviceList[item.Key];
                    int para1 = 0;
                    int para2 = 0;
                    int flag = 0;
                    int min = 0; int max = 0; int val = 0; int defaultVal = 0;

                    CamSDKHelper.camGetVideoParameter(m.CurrentDevice.Key, para1, para2, ref min, ref max, ref val, ref defaultVal, ref flag);

                    item.BrightnessValue = val;
                    item.DefaultBrightness = defaultVal;
                    item.MinBrightness = min;

                    item.MaxBrightness = max;


                }
            }
        }

        /// <summary>
        /// Restores the default brightness from the last OpenBrughtnessSet read. It acts only when
        /// brightness is open on the item and its Key is a valid device index, and it makes no SDK
        /// call itself.
        /// </summary>
        private void ResetBrightness(object e)
        {
            string id = e.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {

                if (item.IsOpenBrightness)
                {
                    if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                    {
                        item.BrightnessValue = item.DefaultBrightness;
                    }
                }
            }
        }
        /// <summary>
        /// Sends the slider value to the device through parameter pair (0, 0). The int cast
        /// truncates, so 57.8 is sent as 57, and the background task is not awaited.
        /// </summary>
        private void BrightnessChanged(EventCommandParameter parameter)
        {
            string id = parameter.Parameter.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {
                if (item.IsOpenBrightness)
                {
                    if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                    {
                        var m = DeviceListOps.Instance.DeviceList[item.Key];
                        int para1 = 0;
                        int para2 = 0;
                        int flag = 0;
                        int toSetValue = (int)item.BrightnessValue;

                        Task.Factory.StartNew(() =>
                        {
                            CamSDKHelper.camSetVideoParameter(m.CurrentDevice.Key, para1, para2, toSetValue, flag);
                        });

                    }
                }
            }
        }
        /// <summary>
        /// Steps the lamp to the next level. A count of 4 wraps to 0, so a state with value 3 goes
        /// to 0. The state is then read back through SetLampState rather than assumed, and the
        /// label is refreshed from it.
        /// </summary>
        private void Lamp(object e)
        {
            string id = e.ToString();
            var item = GetItemById(id);
            if (item == null)
            {
                item = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
            }

            if (item.IsVideoModel)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= item.Key + 1)
                {
                    var m = DeviceListOps.Instance.DeviceList[item.Key];

                    //用户点击按钮，加1
                    int count = (int)item.LampState + 1;

                    if (count == 4)
                    {
                        count = 0;
                    }

                    m.SetLamp(count);
                    item.SetLampState();
                    item.LampLevelText = GetLevelTextById(item.LampState);
                }
            }
        }
        /// <summary>
        /// Gives fixed English labels that do not come from the language package. A state other
        /// than the four listed gives an empty string.
        /// </summary>
        private string GetLevelTextById(LampState state)
        {
            string output = "";
            switch (state)
            {
                case LampState.OFF:
                    output = "Off";
                    break;
                case LampState.LEVEL1:
                    output = "Level-1";
                    break;
                case LampState.LEVEL2:
                    output = "Level-2";
                    break;
                case LampState.LEVEL3:
                    output = "Level-3";
                    break;
            }

            return output;
        }
    }
}
