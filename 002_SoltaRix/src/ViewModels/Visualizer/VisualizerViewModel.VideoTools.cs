/*
 * Handles the video-pane commands and events of the visualizer view model. It can capture a frame
 * and send it to a remote picture-book service, whose reply may start MP3 playback. It also
 * rebuilds the device and picture-in-picture lists after a device change, and applies drawing and
 * mask settings, focus, freeze, zoom, rotation and mirroring. Most commands receive a pane Uid as
 * an object, find the pane with GetItemById in the two-level VisualizerModels tree, and then find
 * its MainDevice in DeviceListOps.Instance.DeviceList by matching CurrentDevice.Key to the pane's
 * Key. For video panes, zoom is done in software when the device state is USB; in any other state
 * a CGI request is sent to the device on a background task.
 */
using SoltaRix.Enums;
using SoltaRix.EventHandlers.Navigation;
using System.Windows;
using SoltaRix.Enums.VP;
using System;
using SoltaRix.Helpers;
using SoltaRix.Models.Visualizer;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Models;
using SoltaRix.Views;
using SoltaRix.Helpers.ImageManager;
using SoltaRix.ViewModels.ToolBar;
using System.Windows.Input;
using LanleVel.MVVM.Framework;
using SoltaRix.EventHandlers.VideoManager;
using SoltaRix.EventHandlers.ToolBar;
using SoltaRix.Models.VideoManager;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using LanleVel.Log;
using System.Linq;
using LanleVel.MVVM;
using System.Windows.Media.Animation;
using System.Threading.Tasks;
using System.Speech.Synthesis;
using SoltaRix.Services.VisualizerNavigation;
using SoltaRix.EventHandlers.VisualizerPanel;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HttpService;
using SoltaRix.Models.JsonModel;
using System.Windows.Shell;
using Microsoft.VisualBasic.Devices;
using WinProcess = System.Diagnostics.Process;
using System.IO.Ports;
using System.Speech.Recognition;
using System.Windows.Controls;
using System.Windows.Threading;
using Application = System.Windows.Application;
using System.Windows.Media.TextFormatting;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region picbook api

        /// <summary>
        /// Captures a frame from the device behind the selected pane, rotates it, shrinks it and
        /// uploads it with a JSON request, then stores the returned token and book id in
        /// App.SoftwareModel for the next call. The capture and upload run on a thread-pool task,
        /// so this method returns before they finish. The catch below covers only the setup on the
        /// calling thread.
        /// </summary>
        public void TuringPic()
        {
            try
            {
                var item = GetSelectedItem();

                string tmpPath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.OCR, "TuringPic");
                string imagePath = PathHelper.CreateSrcTempleImageFilePath(NavigationEnum.OCR, "TuringPic");
                // The capture writes to tmpPath, so its folder must exist before the background
                // task starts.
                var dir = Path.GetDirectoryName(tmpPath);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                VideoManagerViewModel vm = ViewModelLocator.GetInstance().VideoManagerViewModel;
                // The device is found by matching CurrentDevice.Key to the pane's Key. If nothing
                // matches, the method returns without capturing or logging anything.
                var dev = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == item.Key);
                if (dev == null || dev.CurrentDevice == null)
                    return;
                Task.Factory.StartNew(() =>
                {
                    // If the capture produced no file, the task stops here and no request is sent.
                    vm.GetCapturePicture(tmpPath, dev?.CurrentDevice);
                    if (!File.Exists(tmpPath))
                        return;
                    // The image is turned 180 degrees into imagePath, and that rotated file is the
                    // one that gets resized and uploaded.
                    ImageProcessHelper.ToolBar_Rotate(tmpPath, imagePath, 180);
                    #region Request parameters
                    JObject js = new JObject();
                    string ak = App.SoftwareModel.TuringOSApiKey;
                    string scret = App.SoftwareModel.TuringPicSecret;
                    js["ak"] = ak;
                    js["flag"] = 2;
                    js["token"] = App.SoftwareModel.TuringPicToken;
                    js["type"] = 4;
                    // The uid field is the hex form of the AES output for "cameraid" followed by
                    // the device VID and PID. The stored secret is passed as the second argument
                    // and the first 16 characters of the API key as the third, so the key must be
                    // at least 16 characters long.
                    byte[] data = UpdateService.Instance.AesEncrypt("cameraid" + dev.CurrentDevice.VID + dev.CurrentDevice.PID,
                        scret, ak.Substring(0, 16));
                    js["uid"] = byte2HexString(data);
                    string guid = Guid.NewGuid().ToString();
                    // Guid.ToString() gives 36 characters (32 hex digits and four hyphens), so the
                    // id is cut to its first 32 characters. For example,
                    // "0f8fad5b-d9cb-469f-a165-70867728950e" becomes
                    // "0f8fad5b-d9cb-469f-a165-70867728".
                    string guidmerge = "";
                    if (guid.Count() < 32)
                    {
                        guidmerge = guid + ak.Substring(0, 32 - guid.Count() - 1);
                    }
                    else
                    {
                        guidmerge = guid.Substring(0, 32);
                    }
                    JObject extra = new JObject();
                    extra["imgFlagId"] = guidmerge;
                    extra["cameraId"] = App.SoftwareModel.TuringCameraId;
                    extra["typeFlag"] = 1;
                    // TuringPicBookId is 0 until a reply has set it. Once a previous reply has
                    // named a book, the request adds bookId together with innerUrlFlag and
                    // textFlag, so the outcome of earlier calls changes what is sent.
                    if (App.SoftwareModel.TuringPicBookId != 0)
                    {
                        extra["bookId"] = App.SoftwareModel.TuringPicBookId;
                        extra["innerUrlFlag"] = 1;
                        extra["textFlag"] = 2;
                    }
                    js["extra"] = extra;
                    #endregion
                    // With no URL configured, the frame is captured and rotated but nothing is
                    // uploaded.
                    string url = App.SoftwareModel.TuringUrl;
                    if (string.IsNullOrEmpty(url))
                        return;
                    string tomini = "";
                    if (!File.Exists(imagePath))
                    {
                        LogHelper.LogInfo("TuringPicBook create image file is failed");
                        return;
                    }
                    // The string returned by the 320x240 resize, not the full-size file, is what
                    // is passed to the upload call.
                    tomini = ImageProcessHelper.ResizeImage(imagePath, 320, 240);
                    string req = Newtonsoft.Json.JsonConvert.SerializeObject(js);
                    // The log copy masks ak and token. req was already serialized from the
                    // unmasked js, so the real values still go into the request.
                    JObject logJs = (JObject)js.DeepClone();
                    logJs["ak"] = "***";
                    logJs["token"] = "***";
                    LogHelper.LogInfo("Turing Request Content:" + Newtonsoft.Json.JsonConvert.SerializeObject(logJs));
                    string result = UpdateService.Instance.UploadImgeToTuringPic(url, tomini,
                       req);
                    // MaskTuringSecrets returns an empty string for a reply that is not valid
                    // JSON, so such a response is logged with empty content.
                    LogHelper.LogInfo("Turing Response Content:" + MaskTuringSecrets(result));
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    TuringPicResp turingResp = serializer.Deserialize<TuringPicResp>(new Newtonsoft.Json.JsonTextReader(new StringReader(result)));
                    if (turingResp != null)
                    {
                        // The reply's token replaces the stored one even if it is null, and the
                        // next call sends it.
                        App.SoftwareModel.TuringPicToken = turingResp.token;
                        if (turingResp.func != null)
                        {
                            // func is turned back into JSON text with ToString and then read again
                            // as a RespFuc, because it arrives as an untyped part of the response.
                            RespFuc respFun = serializer.Deserialize<RespFuc>(new Newtonsoft.Json.JsonTextReader(new StringReader(turingResp.func.ToString())));

                            if (respFun != null)
                            {
                                // titleData and innerData are both handled when both are present.
                                // That means two MP3 requests, and innerData's bookId wins because
                                // it is assigned last.
                                if (respFun.titleData != null)
                                {
                                    var mp3Url = respFun.titleData.nameUrl;
                                    var zipUrl = respFun.titleData.zipUrl;
                                    App.SoftwareModel.TuringPicBookId = respFun.titleData.bookId;
                                    FigTranslateSvc.Instance.GetPlayMp3(mp3Url, NavigationEnum.Visualizer, "TuringPicMp3");
                                }
                                if (respFun.innerData != null)
                                {
                                    var mp3Url = respFun.innerData.pageUrl;
                                    App.SoftwareModel.TuringPicBookId = respFun.innerData.bookId;
                                    FigTranslateSvc.Instance.GetPlayMp3(mp3Url, NavigationEnum.Visualizer, "TuringPicMp3");
                                }
                            }

                        }
                    }
                });
               

            }
            catch (Exception e)
            {
                LogHelper.LogError("TuringPicBook APi Error:" + e.StackTrace);
            }
        }

        /// <summary>
        /// Makes a response safe to log by replacing a top-level "token" value with "***"; nested
        /// tokens are left unchanged. For example, {"token":"x","code":0} becomes
        /// {"token":"***","code":0}. Any parse error yields an empty string, so logging can never
        /// throw here.
        /// </summary>
        private static string MaskTuringSecrets(string json)
        {
            try
            {
                JObject obj = JObject.Parse(json);
                if (obj["token"] != null)
                    obj["token"] = "***";
                return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the device-dependent state after the device list changes. The work runs
        /// synchronously on the UI dispatcher because it changes bound collections and properties.
        /// The whole handler is skipped when IsWhiteBorder is set or the device state is not USB.
        /// </summary>
        private void ReSetDevicesEvent(object sender, ReSetDevicesEventArg e)
        {
            var videoVM = sender as VideoManagerViewModel;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsWhiteBorder || App.DevieStateEnum != DevieStateEnum.USB)
                    return;
                var setVm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.SetViewModel;
                if (setVm != null)
                    setVm.InitAudios();
                if (PreviewType == VisualPreviewEnum.Normal)
                {
                    // isOpmationSize is set before SetAerialStatus runs. SetAerialStatus receives
                    // the inverse of IsDisableAerial and the current pane's key.
                    isOpmationSize = true;
                    SetAerialStatus(!AerialModel.IsDisableAerial, CurVisualModel.Key);
                }
                if (e.IsVideoShowing)
                {
                    // ResetForDeviceChange runs before MainDevices is cleared and refilled from
                    // the event's device list.
                    ResetForDeviceChange();
                    MainDevices.Clear();
                    if (e.Devices != null)
                    {
                        foreach (var item in e.Devices)
                        {
                            MainDevices.Add(item.CurrentDevice);
                        }
                    }
                    // The picture-in-picture cameras are rebuilt from the global DeviceListOps
                    // list, not from e.Devices.
                    PIPCamera.SubCameras.Clear();
                    LoadSubCameras();

                    var tbvm = ViewModelLocator.GetInstance().ToolBarViewModel;
                    // The visual tools are only switched on here; an empty device list does not
                    // switch them off.
                    if (e.Devices != null && e.Devices.Count > 0)
                    {
                        tbvm.IsVisualToolEnabled = true;
                    }
                    // When there are sub cameras and the toolbar records PIP as open, PIP is
                    // reopened through the event aggregator. With no sub cameras, the PIP button
                    // is hidden instead.
                    if (PIPCamera.SubCameras != null && PIPCamera.SubCameras.Count > 0)
                    {
                        if (tbvm.ToolBarParameter.IsOpenPIP)
                        {
                            EventAggregator<PIPChangedEventArg>.Instance.Publish(this, new PIPChangedEventArg()
                            {
                                IsOpen = true
                            });
                        }
                    }
                    else
                    {
                        tbvm.ToolBarParameter.PIPBtnVisible = Visibility.Collapsed;
                    }

                    // The show flag depends on the global device list rather than on the event's
                    // devices.
                    if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                    {
                        EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg()
                        {
                            IsShow = true
                        });
                        this.IsVideoShowing = true;
                    }
                    var commonMainVm = ViewModelLocator.GetInstance().CommonMainViewModel;
                    // These returns leave the dispatcher lambda, so a missing main view model also
                    // skips the CurVisualModel reset at the end.
                    if (commonMainVm == null)
                        return;
                    var mainVm = commonMainVm.MainViewModel;
                    if (mainVm == null)
                        return;
                    mainVm.IsGroupModelsEnabled = true;
                    mainVm.IsTabEnabled = true;
                }
                else
                {
                    EventAggregator<VDeviceShowChangedEventArg>.Instance.Publish(this, new VDeviceShowChangedEventArg()
                    {
                        IsShow = false
                    });
                    this.IsVideoShowing = false;
                }

                if (PreviewType == VisualPreviewEnum.Normal)
                {
                    // In Normal preview, the current pane is reset to the first sub item of the
                    // first group. That is null if the group has no sub items.
                    if (VisualizerModels.Count > 0)
                    {
                        CurVisualModel = VisualizerModels[0].SubItems.FirstOrDefault();
                    }
                }
            });
        }

        /// <summary>
        /// Adds each device's CurrentDevice to the PIP sub cameras unless an equal entry is already
        /// there or its type is Share. Calling it twice therefore adds no duplicates.
        /// </summary>
        private void LoadSubCameras()
        {
            var deviceList = DeviceListOps.Instance;
            if (deviceList.DeviceList != null && deviceList.DeviceList.Count > 0)
            {
                foreach (var dev in deviceList.DeviceList)
                {
                    if (!this.PIPCamera.SubCameras.Any(o => o.Equals(dev.CurrentDevice)) &&
                        dev.CurrentDevice.DeviceType != DeviceTypeEnum.Share)
                    {
                        this.PIPCamera.SubCameras.Add(dev.CurrentDevice);
                    }
                }
            }

        }

        private void MagnifierScaleChanged(object sender, VideoMagnifierScaleEventArg e)
        {
            this.MagnifierScale = e.MagnifierScale;
        }

        #region begin draw

        private void EraserWidthChanged(object sender, EraserWidthChangedArg e)
        {
            if (e != null)
            {
                EraserWidth = e.EraserWidth;
            }
        }

        private void MagnifierEvent(object sender, MagnifierEventArg e)
        {
            this.MagnifierVisibility = e.IsOpen ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Each undo step lowers DrawCount by one, and the count never goes below zero.
        /// </summary>
        private void DrawBackEvent(object sender, DrawBackEventArg e)
        {
            if (this.DrawCount > 0)
            {
                this.DrawCount--;
            }
        }

        /// <summary>
        /// A null colour or font and a zero size keep the current values. Bold, italic, underline,
        /// draw type and disappear time are always overwritten. Move turns canvas editing off, and
        /// every other draw type turns it on.
        /// </summary>
        private void DarwTypeEvent(object sender, DarwTypeEventArg e)
        {
            if (e != null)
            {
                if (e.DrawColor != null)
                    this.DrawColor = e.DrawColor;
                if (e.DrawSize != 0)
                    this.DrawWidth = e.DrawSize;
                if (e.CurFontFamily != null)
                    this.CurFontFamily = e.CurFontFamily;
                this.IsFontBold = e.IsBold;
                this.IsFontItalics = e.IsItalics;
                this.IsFontUnderLine = e.IsUnderLine;
                this.DrawType = e.DrawType;
                this.DisappearTime = e.DisappearTime;
                if (e.DrawType == DrawTypeEnum.Move)
                {
                    this.IsCanvasEdit = false;
                }
                else
                {
                    this.IsCanvasEdit = true;
                }
            }
        }

        /// <summary>
        /// Closing the ellipse mask turns canvas editing back on unless the current draw type is
        /// Move or FigTrans. It also unchecks the toolbar mask button so the toolbar and view stay
        /// in step.
        /// </summary>
        private void EllispeMaskClose(object e)
        {
            if (this.DrawType == DrawTypeEnum.Move || this.DrawType == DrawTypeEnum.FigTrans)
            {
                this.IsCanvasEdit = false;
            }
            else
            {
                this.IsCanvasEdit = true;
            }
            this.EllispeMaskVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
        }

        /// <summary>
        /// Does the same as EllispeMaskClose for the rectangle mask.
        /// </summary>
        private void FigureMaskClose(object e)
        {
            if (this.DrawType == DrawTypeEnum.Move || this.DrawType == DrawTypeEnum.FigTrans)
            {
                this.IsCanvasEdit = false;
            }
            else
            {
                this.IsCanvasEdit = true;
            }
            this.FigureMaskVisible = Visibility.Collapsed;
            ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCheckedMask = false;
        }

        /// <summary>
        /// Opening a mask turns canvas editing off and shows exactly one of the six masks, hiding
        /// the others. A MaskType without a case leaves all visibilities as they were. Closing
        /// hides every mask but leaves IsCanvasEdit unchanged.
        /// </summary>
        private void MaskStatusChangedEvent(object sender, MaskStatusChangedEventArg e)
        {
            if (e.IsOpen)
            {
                this.IsCanvasEdit = false;

                switch (e.MaskType)
                {
                    case SoltaRix.Enums.VP.MaskEnum.RectMask:
                        this.FigureMaskVisible = Visibility.Visible;
                        this.LeftMaskVisible = Visibility.Collapsed;
                        this.RightMaskVisible = Visibility.Collapsed;
                        this.UpMaskVisible = Visibility.Collapsed;
                        this.DownMaskVisible = Visibility.Collapsed;
                        this.EllispeMaskVisible = Visibility.Collapsed;
                        break;
                    case SoltaRix.Enums.VP.MaskEnum.UpMask:
                        this.FigureMaskVisible = Visibility.Collapsed;
                        this.LeftMaskVisible = Visibility.Collapsed;
                        this.RightMaskVisible = Visibility.Collapsed;
                        this.UpMaskVisible = Visibility.Visible;
                        this.DownMaskVisible = Visibility.Collapsed;
                        this.EllispeMaskVisible = Visibility.Collapsed;
                        break;
                    case SoltaRix.Enums.VP.MaskEnum.DownMask:
                        this.FigureMaskVisible = Visibility.Collapsed;
                        this.LeftMaskVisible = Visibility.Collapsed;
                        this.RightMaskVisible = Visibility.Collapsed;
                        this.UpMaskVisible = Visibility.Collapsed;
                        this.DownMaskVisible = Visibility.Visible;
                        this.EllispeMaskVisible = Visibility.Collapsed;
                        break;
                    case SoltaRix.Enums.VP.MaskEnum.LeftMask:
                        this.FigureMaskVisible = Visibility.Collapsed;
                        this.LeftMaskVisible = Visibility.Visible;
                        this.RightMaskVisible = Visibility.Collapsed;
                        this.UpMaskVisible = Visibility.Collapsed;
                        this.DownMaskVisible = Visibility.Collapsed;
                        this.EllispeMaskVisible = Visibility.Collapsed;
                        break;
                    case SoltaRix.Enums.VP.MaskEnum.RightMask:
                        this.FigureMaskVisible = Visibility.Collapsed;
                        this.LeftMaskVisible = Visibility.Collapsed;
                        this.RightMaskVisible = Visibility.Visible;
                        this.UpMaskVisible = Visibility.Collapsed;
                        this.DownMaskVisible = Visibility.Collapsed;
                        this.EllispeMaskVisible = Visibility.Collapsed;
                        break;
                    case SoltaRix.Enums.VP.MaskEnum.EllispeMask:
                        this.FigureMaskVisible = Visibility.Collapsed;
                        this.LeftMaskVisible = Visibility.Collapsed;
                        this.RightMaskVisible = Visibility.Collapsed;
                        this.UpMaskVisible = Visibility.Collapsed;
                        this.DownMaskVisible = Visibility.Collapsed;
                        this.EllispeMaskVisible = Visibility.Visible;
                        break;
                }
            }
            else
            {
                this.FigureMaskVisible = Visibility.Collapsed;
                this.LeftMaskVisible = Visibility.Collapsed;
                this.RightMaskVisible = Visibility.Collapsed;
                this.UpMaskVisible = Visibility.Collapsed;
                this.DownMaskVisible = Visibility.Collapsed;
                this.EllispeMaskVisible = Visibility.Collapsed;
            }
        }

        #endregion

        /// <summary>
        /// Shows the focus indicator only while the state is Focusing. It then asks WPF, on the UI
        /// thread, to re-evaluate command CanExecute so buttons that depend on focus update.
        /// </summary>
        private void VideoFocusStateChangedEvent(object sender, VideoFocusStateChangedEventArg e)
        {
            VisualizerModel item = GetItemById(e.FormUid);
            if (item != null)
            {
                if (e.State == FocusStateEnum.Focusing)
                {
                    item.FocusVisibility = Visibility.Visible;
                }
                else
                {
                    item.FocusVisibility = Visibility.Collapsed;
                }
                Application.Current.Dispatcher.Invoke(() => { CommandManager.InvalidateRequerySuggested(); });
            }
        }

        #region Winshow modify

        /// <summary>
        /// Passes the first device whose key matches the pane, or null when none does, to
        /// DeviceOpManager.Focus together with the pane Uid.
        /// </summary>
        private void Fous(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                DeviceOpManager.Focus(DeviceListOps.Instance.DeviceList?.Where(o => o.CurrentDevice.Key == item.Key).FirstOrDefault(), uid);
            }
        }

        /// <summary>
        /// Unlike the other commands, this one indexes DeviceList by position, using item.Key. The
        /// guard keeps the index in range; for example, Key 1 needs at least two devices.
        /// SetViewOrignal receives true only when the pane is in one-to-one mode.
        /// </summary>
        private void FitScreen(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                if (item.Key >= 0 && DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count >= (item.Key + 1))
                {
                    MainDevice dev = DeviceListOps.Instance.DeviceList[item.Key];
                    if (item.IsOneToOne)
                    {
                        item.SetViewOrignal(dev.CurrentDevice.Key, true);
                    }
                    else
                    {
                        item.SetViewOrignal(dev.CurrentDevice.Key, false);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the freeze state already held by item.IsFreenZeenVideo. When freezing, SetFreeZeen
        /// runs first and then the window-size buttons and the camera, resolution, zoom, rotate and
        /// one-to-one controls are disabled. When unfreezing, the same controls are re-enabled
        /// before SetFreeZeen runs. The pane index comes from GetIndexById.
        /// </summary>
        private void SetFreezen(VisualizerModel item, MainDevice dv)
        {
            if (dv == null)
                return;
            var tbvm = ViewModelLocator.GetInstance().CommonMainViewModel.VisualMainViewModel.TitleBarViewModel;

            if (item.IsFreenZeenVideo)
            {
                item.SetFreeZeen(dv, GetIndexById(item.Uid), true);
                tbvm.MinSizeDisabled = true;
                tbvm.MaxSizeDisabled = true;
                tbvm.NormalSizeDisabled = true;
                item.CameraSetEnabled = false;
                item.ResolutionEnabled = false;
                item.IsSoftZoomDisabled = true;
                item.IsDisableRotateSet = true;
                item.IsOneToOneDisable = true;
            }
            else
            {
                item.IsOneToOneDisable = false;
                item.IsDisableRotateSet = false;
                item.IsSoftZoomDisabled = false;
                item.CameraSetEnabled = true;
                item.ResolutionEnabled = true;
                tbvm.MinSizeDisabled = false;
                tbvm.MaxSizeDisabled = false;
                tbvm.NormalSizeDisabled = false;
                item.SetFreeZeen(dv, GetIndexById(item.Uid), false);
            }

        }

        /// <summary>
        /// Does nothing when the Uid matches no pane or no device has the pane's key.
        /// </summary>
        private void FreeZeenVideo(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                var Device = DeviceListOps.Instance.DeviceList?.Where(o => o.CurrentDevice.Key == item.Key).FirstOrDefault();
                if (Device == null)
                    return;
                this.SetFreezen(item, Device);
            }
        }

        #region List video resolution

        /// <summary>
        /// Acts only in the normal single-pane layout, and only when the first pane's Key equals
        /// the event's Key. That pane's sub camera is then re-initialised with the device whose key
        /// is 0, together with IsOverScreen.
        /// </summary>
        private void ListVideoResolutionChangedEvent(object sender, ListVideoResolutionChangedEventArg e)
        {
            if (VisualizerModels.Count > 0)
            {
                if (IsNormalType)
                {
                    var videoModel = VisualizerModels.FirstOrDefault().SubItems.FirstOrDefault();
                    if (videoModel.Key == e.Key)
                    {
                        videoModel.InitilizationSubCamera(DeviceListOps.Instance.DeviceList?
                            .Where(o => o.CurrentDevice.Key == 0).FirstOrDefault(), IsOverScreen);
                        if (double.IsNaN(e.PreWidth) || double.IsNaN(e.PreHeight))
                        {
                            return;
                        }
                    }
                }
            }
        }
        #endregion

        #region zoomivideo
        /// <summary>
        /// Zooms a pane by one step. For a video pane on USB, SoftZoom with step 2 returns a factor
        /// pa, and the visible aerial view's scale is set to 1/pa; for example, pa 2 gives 0.5. The
        /// aerial view is hidden while the pane uses device scale. In other device states, a CGI
        /// request with a 2000 timeout and a 100-byte buffer is sent on a background task. Image
        /// panes grow by 0.1 up to 3, so 2.95 becomes 3 rather than 3.05.
        /// </summary>
        private void ZoomOut(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                if (item.IsEmpty)
                    return;
                if (item.IsVideoModel)
                {
                    if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                    {
                        // The key must be a valid list position, even though the device is later
                        // matched by key.
                        if (item.Key <= DeviceListOps.Instance.DeviceList.Count - 1)
                        {
                            // A pane in one-to-one mode cannot be zoomed.
                            if (item.IsOneToOne)
                                return;
                            if (App.DevieStateEnum == DevieStateEnum.USB)
                            {
                                double scale = 1;
                                double pa = item.SoftZoom(2, item.Key, ref scale);
                                if (PreviewType == VisualPreviewEnum.Normal && !AerialModel.IsDisableAerial)
                                {
                                    if (AerialModel.AerialVisible == Visibility.Visible)
                                    {
                                        AerialModel.Scale = 1 / pa;
                                        AerialModel.IsScaleChanged = true;
                                    }
                                }

                                if (item.IsDeviceScale)
                                {
                                    SetAerialVisible(false);
                                }
                                else
                                {
                                    isOpmationSize = false;
                                    SetAerialVisible(!AerialModel.IsDisableAerial);
                                }
                            }
                            else
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    var dev = DeviceListOps.Instance.DeviceList
                                        .Where(o => o.CurrentDevice.Key == item.Key).FirstOrDefault()?.CurrentDevice;
                                    if (dev != null)
                                    {
                                        byte[] data = new byte[100];
                                        DeviceOpManager.SetCGIForDevice(dev,
                                            "/cgi-ctrl/user/cgiIoctlDcCtrl.cgi?id=1179648,value=131090", "", ref data, 2000);
                                    }
                                });
                            }

                        }
                    }

                }
                else
                {
                    if (item.Scale + 0.1 <= 3)
                    {
                        item.Scale += 0.1;
                    }
                    else
                    {
                        item.Scale = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors ZoomOut with SoftZoom step -2. When the resulting scale reaches MinScale, the
        /// aerial location is reset and the aerial view is shown again unless it is disabled. Image
        /// panes shrink by 0.1 but never below MinScale; with MinScale 1, a Scale of 1.05 becomes
        /// 1.
        /// </summary>
        private void ZoomIn(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                if (item.IsEmpty)
                    return;
                if (item.IsVideoModel)
                {
                    if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Count > 0)
                    {
                        if (item.Key <= DeviceListOps.Instance.DeviceList.Count - 1)
                        {
                            if (item.IsOneToOne)
                                return;
                            if (App.DevieStateEnum == DevieStateEnum.USB)
                            {
                                double scale = 1;
                                double pa = item.SoftZoom(-2, item.Key, ref scale);
                                if (PreviewType == VisualPreviewEnum.Normal && !AerialModel.IsDisableAerial)
                                {
                                    if (AerialModel.AerialVisible == Visibility.Visible)
                                    {
                                        AerialModel.Scale = 1 / pa;
                                        AerialModel.IsScaleChanged = true;
                                    }
                                }

                                if (scale == item.MinScale)
                                {
                                    AerialModel.IsResetLoaltion = true;
                                    isOpmationSize = true;
                                    SetAerialVisible(!AerialModel.IsDisableAerial);
                                }
                            }
                            else
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    var dev = DeviceListOps.Instance.DeviceList
                                        .Where(o => o.CurrentDevice.Key == item.Key).FirstOrDefault()?.CurrentDevice;
                                    if (dev != null)
                                    {
                                        byte[] data = new byte[100];
                                        DeviceOpManager.SetCGIForDevice(dev,
                                            "/cgi-ctrl/user/cgiIoctlDcCtrl.cgi?id=1245184,value=131091", "", ref data, 2000);
                                    }
                                });
                            }
                        }
                    }

                }
                else
                {
                    if (item.Scale - 0.1 > item.MinScale)
                    {
                        item.Scale -= 0.1;
                    }
                    else
                    {
                        item.Scale = item.MinScale;
                    }
                }
            }
        }

        #endregion

        #region Rotate
        /// <summary>
        /// C# % keeps the sign, so repeated left turns from 0 give -90, -180, -270 and then 0,
        /// because -360 % 360 is 0.
        /// </summary>
        private void LeftRate(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item == null) return;
            item.Rotate = (item.Rotate - 90) % 360;
        }

        /// <summary>
        /// Repeated right turns from 0 give 90, 180, 270 and then 0.
        /// </summary>
        private void RightRate(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item == null) return;
            item.Rotate = (item.Rotate + 90) % 360;
        }

        /// <summary>
        /// Sets both the video and image Y scale from IsChangeY, which has already been toggled: -1
        /// mirrors vertically and 1 restores. XChange below does the same on the X axis.
        /// </summary>
        private void YChange(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                if (item.IsChangeY)
                {
                    item.VideoScaleY = -1;
                    item.ImageScaleY = -1;
                }
                else
                {
                    item.VideoScaleY = 1;
                    item.ImageScaleY = 1;
                }
            }
        }
        private void XChange(object e)
        {
            string uid = e as string;
            VisualizerModel item = GetItemById(uid);
            if (item != null)
            {
                if (item.IsChangeX)
                {
                    item.VideoScaleX = -1;
                    item.ImageScaleX = -1;
                }
                else
                {
                    item.VideoScaleX = 1;
                    item.ImageScaleX = 1;
                }
            }
        }
        #endregion

        /// <summary>
        /// Searches only the SubItems of each top-level group and returns the first pane whose Uid
        /// matches, or null when none does.
        /// </summary>
        VisualizerModel GetItemById(string uid)
        {
            foreach (VisualizerModel item in VisualizerModels)
            {
                foreach (VisualizerModel cItem in item.SubItems)
                {
                    if (cItem.Uid == uid)
                        return cItem;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Switches the preview layout to the event's split style. When the view exists and its
        /// toolbar button is checked, the toolbar margin is then set to 60,20,20,20.
        /// </summary>
        private void SplitStyleChangedEvent(object sender, SplitStyleChangedEventArg e)
        {
            SwitchPreviewType(e.Style);
            if (view != null && view.ShowToolBarBtn.IsChecked.Value == true)
            {
                SetToolBDMargin(new Thickness(60, 20, 20, 20));
            }
        }
    }
}
