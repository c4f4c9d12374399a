/*
 * Holds the bindable state of one visualizer pane. The pane shows either a camera video
 * (IsVideoModel with a device Key of 0 or more) or a still image (ImagePath), plus its menu
 * layout, rotation choices, zoom limits, lamp, backlight, brightness and frequency settings. Each
 * property setter raises a change notification under the property's own name; Rotate, Scale and
 * MinScale raise it only when the value really changes. A few setters also update a related
 * property: Placement sets MenuMargin, and ImagePath and IsVideoModel set IsEmpty. Lamp and
 * frequency methods reach the hardware through CamSDKHelper and DeviceListOps, matching devices by
 * Key. Clone copies every property into a new instance, and the IRenderVisualizer members are
 * virtual defaults that mostly have no effect here.
 */
using SoltaRix.Enums.VP;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using LanleVel.MVVM.Framework;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Threading;
using LanleVel.MVVM.Framework;
using SoltaRix.Enums.VP;
using System.Windows.Threading;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using System.Linq;
using System.Windows.Input;
using SoltaRix.ViewModels.VideoManager;
using SoltaRix.Enums;
using SoltaRix.Enums.VideoManager;
using System.Drawing;
using System.Windows.Media.Media3D;

namespace SoltaRix.Models.Visualizer
{
    /// <summary>
    /// Bindable model for one pane, usable through IRenderVisualizer and IDisposable; its interface
    /// members are virtual so an overriding type can supply the rendering behaviour.
    /// </summary>
    public class VisualizerModel : ObservableObject, IRenderVisualizer, IDisposable
    {
        #region 变量
        /// <summary>
        /// Identifier passed to the constructor; Clone ends up copying it, so a clone shares it
        /// with its source.
        /// </summary>
        string uid;
        bool isShowFous;

        ImageBrush popImageBrush;
        /// <summary>
        /// Starts equal to the margin the Placement setter assigns for PlacementMode.Bottom, which
        /// matches the default placement below.
        /// </summary>
        Thickness menuMargin = new Thickness(0, 15, 0, 4);
        bool isSelected;
        /// <summary>
        /// Default Bottom; changing Placement through its setter also replaces MenuMargin.
        /// </summary>
        PlacementMode placement = PlacementMode.Bottom;
        /// <summary>
        /// Child pane models; Clone hands the same collection instance to the copy.
        /// </summary>
        ObservableCollection<VisualizerModel> subItems = new ObservableCollection<VisualizerModel>();
        double subCameraScale = 1;
        Thickness toolBDMargin = new Thickness(20, 20, 20, 20);
        int row = 0;
        int col = 0;
        Visibility lampVisible = Visibility.Visible;
        Visibility brightnessVisible = System.Windows.Visibility.Visible;
        /// <summary>
        /// Setting IsVideoModel to true forces IsEmpty to false, while setting it to false leaves
        /// IsEmpty unchanged.
        /// </summary>
        bool isVideoModel = false;
        bool isOriginalSizeChanged = false;
        bool isDeviceTransform = false;
        /// <summary>
        /// A null or empty path makes IsEmpty true through the ImagePath setter.
        /// </summary>
        string imagePath;
        DeviceModel sDevice;
        /// <summary>
        /// Set by the constructor to the first entry of WRateModels, the zero-degree choice.
        /// </summary>
        P4WRateModel curRotate;
        bool isOpenBacklight;
        double maxBacklight;
        double minBacklight;
        double backlightValue;
        double defaultBacklightValue;
        Visibility backlightVisible;
        double brightnessValue;
        double defaultBrightness;
        double minBrightness;
        double maxBrightness;
        bool isOpenBrightness;
        /// <summary>
        /// Device key, starting at -1; SetLampState, SetFrequency and GetFrequency do nothing while
        /// it is negative.
        /// </summary>
        int key = -1;
        ObservableCollection<ResolutionModel> resolutions = new ObservableCollection<ResolutionModel>();
        ResolutionModel curResolution;
        bool isWPFImageRender;
        ImageSource frameSource;
        string deviceVid;
        string devicePid;
        double rotate;
        int deviceScale;
        bool isDeviceScale;
        int minDeviceScale;
        int maxDeviceScale;
        /// <summary>
        /// Current soft zoom, starting at 0; its setter ignores assignments equal to the stored
        /// value.
        /// </summary>
        double scale;
        /// <summary>
        /// Default zoom range is 1 to 10; the setters do not clamp Scale to it.
        /// </summary>
        double maxScale = 10;
        double minScale = 1;
        double originalWidth = 0;
        double originHeight = 0;
        ViewMode viewMode = ViewMode.Fit;
        System.Windows.Point rectRecogStartPoint;
        System.Windows.Point rectRecogCurPoint;
        bool isMoveDisabled;
        Visibility focusVisibility = Visibility.Collapsed;
        bool isOneToOne = false;
        bool isFreeZeenVideo = false;
        bool isShowCopyFrame;
        bool isEmpty;
        bool isChangeX;
        bool isChangeY;
        /// <summary>
        /// Image and video scale factors start at 1, meaning no stretch on either axis.
        /// </summary>
        double imageScaleX = 1;
        double imageScaleY = 1;
        double videoScaleX = 1;
        double videoScaleY = 1;
        bool cameraSetEnabled = true;
        bool resolutionEnabled = true;
        bool isSupportFrequency = false;
        DeviceFrequency frequency;
        /// <summary>
        /// Starts OFF until SetLampState reads the real state from the device.
        /// </summary>
        LampState lampState = LampState.OFF;
        string lampLevelText;
        ObservableCollection<P4WRateModel> wRateModels = new ObservableCollection<P4WRateModel>();
        Visibility fitScreenVisible=Visibility.Visible;
        bool isSubMenuDisabled;
        bool isSoftZoomDisabled;
        bool isDisableRotateSet;
        bool isImageDispose;
        /// <summary>
        /// Created with the model and shared by reference with any clone, so edits through one are
        /// seen by the other.
        /// </summary>
        VisualizerCroppingModel croppingModel = new VisualizerCroppingModel();
        bool isDisableFreeZeenBox;
        /// <summary>
        /// Filled once in the constructor from App.SoftwareModel; ReSetViewboxStretch compares
        /// against these values.
        /// </summary>
        double sDLWidth;
        double sDLHeight;
        /// <summary>
        /// Default fill mode; ReSetViewboxStretch switches between UniformToFill and Uniform.
        /// </summary>
        Stretch innerViewboxStretch = Stretch.UniformToFill;
        bool subMenuChecked = false;
        bool isResetLocation;
        bool isOrignal;
        /// <summary>
        /// 画面放大一倍禁用
        /// </summary>
        bool isOneToOneDisable;
        #endregion

        #region 属性

        public string Uid
        {
            get { return uid; }
            set
            {
                uid = value;
                RaisePropertyChanged("Uid");
            }
        }

        public bool IsShowFous
        {
            get { return isShowFous; }
            set
            {
                isShowFous = value;
                RaisePropertyChanged("IsShowFous");
            }
        }

        public double SubCameraScale
        {
            get { return subCameraScale; }
            set
            {
                subCameraScale = value;
                RaisePropertyChanged("SubCameraScale");
            }
        }
        public ImageBrush PopImageBrush
        {
            get { return popImageBrush; }
            set
            {
                popImageBrush = value;
                RaisePropertyChanged("PopImageBrush");
            }
        }

        public Thickness MenuMargin
        {
            get { return menuMargin; }
            set
            {
                menuMargin = value;
                RaisePropertyChanged("MenuMargin");
            }
        }

        /// <summary>
        /// Choosing where the popup menu opens also resets MenuMargin: Bottom gives a 15-unit top
        /// gap, any other mode gives none, and the bottom 4 stays the same.
        /// </summary>
        public PlacementMode Placement
        {
            get { return placement; }
            set
            {
                placement = value;
                // The margin is assigned before the Placement notification, so listeners see both
                // values already updated.
                if (value == PlacementMode.Bottom)
                {
                    MenuMargin = new Thickness(0, 15, 0, 4);
                }
                else
                {
                    MenuMargin = new Thickness(0, 0, 0, 4);
                }
                RaisePropertyChanged("Placement");
            }
        }

        public ObservableCollection<VisualizerModel> SubItems
        {
            get { return subItems; }
            set
            {
                subItems = value;
                RaisePropertyChanged("SubItems");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public Thickness ToolBDMargin
        {
            get { return toolBDMargin; }
            set
            {
                toolBDMargin = value;
                RaisePropertyChanged("ToolBDMargin");
            }
        }

        public int Row
        {
            get { return row; }
            set
            {
                row = value;
                RaisePropertyChanged("Row");
            }
        }

        public int Col
        {
            get { return col; }
            set
            {
                col = value;
                RaisePropertyChanged("Col");
            }
        }

        /// <summary>
        /// Marks the pane as showing a live device rather than a file.
        /// </summary>
        public bool IsVideoModel
        {
            get { return isVideoModel; }
            set
            {
                isVideoModel = value;
                if (value) { IsEmpty = false; }                
                RaisePropertyChanged("IsVideoModel");
            }
        }

        public bool IsOriginalSizeChanged
        {
            get { return isOriginalSizeChanged; }
            set
            {
                isOriginalSizeChanged = value;
                RaisePropertyChanged("IsOriginalSizeChanged");
            }
        }

        public virtual bool IsDeviceTransform
        {
            get { return isDeviceTransform; }
            set
            {
                isDeviceTransform = value;
                RaisePropertyChanged("IsDeviceTransform");
            }
        }

        /// <summary>
        /// File shown by an image pane; it also drives IsEmpty.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                // Example: assigning "" or null sets IsEmpty true, while any non-empty path sets
                // it false.
                IsEmpty = string.IsNullOrEmpty(value);
                RaisePropertyChanged("ImagePath");
            }
        }

        public DeviceModel SDevie
        {
            get { return sDevice; }
            set
            {
                sDevice = value;
                RaisePropertyChanged("SDevie");
            }
        }

        public P4WRateModel CurRotate
        {
            get { return curRotate; }
            set
            {
                curRotate = value;
                RaisePropertyChanged("CurRotate");
            }
        }

        public Visibility LampVisible
        {
            get { return lampVisible; }
            set
            {
                lampVisible = value;
                RaisePropertyChanged("LampVisible");
            }
        }

        public bool IsOpenBacklight
        {
            get { return isOpenBacklight; }
            set
            {
                isOpenBacklight = value;
                RaisePropertyChanged("IsOpenBacklight");
            }
        }

        public double MaxBacklight
        {
            get { return maxBacklight; }
            set
            {
                maxBacklight = value;
                RaisePropertyChanged("MaxBacklight");
            }
        }

        public double MinBacklight
        {
            get { return minBacklight; }
            set
            {
                minBacklight = value;
                RaisePropertyChanged("MinBacklight");
            }
        }

        public double BacklightValue
        {
            get { return backlightValue; }
            set
            {
                backlightValue = value;
                RaisePropertyChanged("BacklightValue");
            }
        }

        public double DefaultBacklightValue
        {
            get { return defaultBacklightValue; }
            set
            {
                defaultBacklightValue = value;
                RaisePropertyChanged("DefaultBacklightValue");
            }
        }

        public Visibility BackLightVisible
        {
            get { return backlightVisible; }
            set
            {
                backlightVisible = value;
                RaisePropertyChanged("BackLightVisible");
            }
        }

        public Visibility BrightnessVisible
        {
            get { return brightnessVisible; }
            set
            {
                brightnessVisible = value;
                RaisePropertyChanged("BrightnessVisible");
            }
        }

        public double BrightnessValue
        {
            get { return brightnessValue; }
            set
            {
                brightnessValue = value;
                RaisePropertyChanged("BrightnessValue");
            }
        }

        public double DefaultBrightness
        {
            get { return defaultBrightness; }
            set
            {
                defaultBrightness = value;
                RaisePropertyChanged("DefaultBrightness");
            }
        }

        public double MinBrightness
        {
            get { return minBrightness; }
            set
            {
                minBrightness = value;
                RaisePropertyChanged("MinBrightness");
            }
        }

        public double MaxBrightness
        {
            get { return maxBrightness; }
            set
            {
                maxBrightness = value;
                RaisePropertyChanged("MaxBrightness");
            }
        }

        public bool IsOpenBrightness
        {
            get { return isOpenBrightness; }
            set
            {
                isOpenBrightness = value;
                RaisePropertyChanged("IsOpenBrightness");
            }
        }

        public ResolutionModel CurResolution
        {
            get { return curResolution; }
            set
            {
                curResolution = value;
                RaisePropertyChanged("CurResolution");
            }
        }
        public ObservableCollection<ResolutionModel> Resolutions
        {
            get { return resolutions; }
            set
            {
                resolutions = value;
                RaisePropertyChanged("Resolutions");
            }
        }


        public bool IsWPFImageRender
        {
            get { return isWPFImageRender; }
            set
            {
                isWPFImageRender = value;
                RaisePropertyChanged("IsWPFImageRender");
            }
        }

        /// <summary>
        /// Current frame bound by the view; Dispose sets it to null.
        /// </summary>
        public ImageSource FrameSource
        {
            get
            {
                return frameSource;
            }
            set
            {
                frameSource = value;
                RaisePropertyChanged("FrameSource");
            }
        }

        public string DeviceVid
        {
            get { return deviceVid; }
            set
            {
                deviceVid = value;
                RaisePropertyChanged("DeviceVid");
            }
        }

        public string DevicePid
        {
            get { return devicePid; }
            set
            {
                devicePid = value;
                RaisePropertyChanged("DevicePid");
            }
        }

        /// <summary>
        /// Device key used by SetLampState, SetFrequency and GetFrequency to find the camera; -1
        /// means no device.
        /// </summary>
        public int Key
        {
            get { return key; }
            set
            {
                key = value;
                RaisePropertyChanged("Key");
            }
        }

        /// <summary>
        /// The equality check skips both the store and the notification when the same angle is
        /// assigned again.
        /// </summary>
        public double Rotate
        {
            get { return rotate; }
            set
            {
                if (rotate == value) return;
                rotate = value;
                RaisePropertyChanged("Rotate");
            }
        }

        public int DeviceScale
        {
            get { return deviceScale; }
            set
            {
                deviceScale = value;
                RaisePropertyChanged("DeviceScale");
            }
        }

        public bool IsDeviceScale
        {
            get { return isDeviceScale; }
            set
            {
                isDeviceScale = value;
                RaisePropertyChanged("IsDeviceScale");
            }
        }

        public int MinDeviceScale
        {
            get { return minDeviceScale; }
            set
            {
                minDeviceScale = value;
                RaisePropertyChanged("MinDeviceScale");
            }
        }

        public int MaxDeviceScale
        {
            get { return maxDeviceScale; }
            set
            {
                maxDeviceScale = value;
                RaisePropertyChanged("MaxDeviceScale");
            }
        }

        /// <summary>
        /// Assignments equal to the stored value raise no notification, which avoids redundant view
        /// updates while zooming.
        /// </summary>
        public double Scale
        {
            get { return scale; }
            set
            {
                if (scale != value)
                {
                    scale = value;
                    RaisePropertyChanged("Scale");
                }
            }
        }

        /// <summary>
        /// Virtual so an overriding type can change how the upper zoom bound is stored or reported.
        /// </summary>
        public virtual double MaxScale
        {
            get { return maxScale; }
            set
            {
                maxScale = value;
                RaisePropertyChanged("MaxScale");
            }
        }

        /// <summary>
        /// Unlike MaxScale, this setter skips unchanged values.
        /// </summary>
        public virtual double MinScale
        {
            get { return minScale; }
            set
            {
                if (minScale != value)
                {
                    minScale = value;
                    RaisePropertyChanged("MinScale");
                }
            }
        }

        public double OriginalWidth
        {
            get { return originalWidth; }
            set
            {
                originalWidth = value;
                RaisePropertyChanged("OriginalWidth");
            }
        }

        public double OriginalHeight
        {
            get { return originHeight; }
            set
            {
                originHeight = value;
                RaisePropertyChanged("OriginalHeight");
            }
        }

        public ViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                viewMode = value;
                RaisePropertyChanged("ViewMode");
            }
        }

        public System.Windows.Point RectRecogStartPoint
        {
            get { return rectRecogStartPoint; }
            set
            {
                rectRecogStartPoint = value;
                RaisePropertyChanged("RectRecogStartPoint");
            }
        }

        public System.Windows.Point RectRecogCurPoint
        {
            get { return rectRecogCurPoint; }
            set
            {
                rectRecogCurPoint = value;
                RaisePropertyChanged("RectRecogCurPoint");
            }
        }

        public bool IsMoveDisabled
        {
            get { return isMoveDisabled; }
            set
            {
                isMoveDisabled = value;
                RaisePropertyChanged("IsMoveDisabled");
            }
        }

        public Visibility FocusVisibility
        {
            get { return focusVisibility; }
            set
            {
                focusVisibility = value;
                RaisePropertyChanged("FocusVisibility");
            }
        }

        public bool IsOneToOne
        {
            get { return isOneToOne; }
            set
            {
                isOneToOne = value;
                RaisePropertyChanged("IsOneToOne");
            }
        }

        public bool IsFreenZeenVideo
        {
            get { return isFreeZeenVideo; }
            set
            {
                isFreeZeenVideo = value;
                RaisePropertyChanged("IsFreenZeenVideo");
            }
        }

        public bool IsShowCopyFrame
        {
            get { return isShowCopyFrame; }
            set
            {
                isShowCopyFrame = value;
                RaisePropertyChanged("IsShowCopyFrame");
            }
        }

        /// <summary>
        /// Set directly or as a side effect of ImagePath and IsVideoModel; whichever of these runs
        /// last decides the value.
        /// </summary>
        public bool IsEmpty
        {
            get { return isEmpty; }
            set
            {
                isEmpty = value;
                RaisePropertyChanged("IsEmpty");
            }
        }

        public bool IsChangeX
        {
            get { return isChangeX; }
            set
            {
                isChangeX = value;
                RaisePropertyChanged("IsChangeX");
            }
        }

        public bool IsChangeY
        {
            get { return isChangeY; }
            set
            {
                isChangeY = value;
                RaisePropertyChanged("IsChangeY");
            }
        }

        public double ImageScaleX
        {
            get { return imageScaleX; }
            set
            {
                imageScaleX = value;
                RaisePropertyChanged("ImageScaleX");
            }
        }

        public double ImageScaleY
        {
            get { return imageScaleY; }
            set
            {
                imageScaleY = value;
                RaisePropertyChanged("ImageScaleY");
            }
        }

        public double VideoScaleX
        {
            get { return videoScaleX; }
            set
            {
                videoScaleX = value;
                RaisePropertyChanged("VideoScaleX");
            }
        }

        public double VideoScaleY
        {
            get { return videoScaleY; }
            set
            {
                videoScaleY = value;
                RaisePropertyChanged("VideoScaleY");
            }
        }

        public bool CameraSetEnabled
        {
            get { return cameraSetEnabled; }
            set
            {
                cameraSetEnabled = value;
                RaisePropertyChanged("CameraSetEnabled");
            }
        }

        public bool ResolutionEnabled
        {
            get { return resolutionEnabled; }
            set
            {
                resolutionEnabled = value;
                RaisePropertyChanged("ResolutionEnabled");
            }
        }

        public bool IsSupportFrequency
        {
            get { return isSupportFrequency; }
            set
            {
                isSupportFrequency = value;
                RaisePropertyChanged("IsSupportFrequency");
            }
        }

        public DeviceFrequency Frequency
        {
            get { return frequency; }
            set
            {
                frequency = value;
                RaisePropertyChanged("Frequency");
            }
        }

        public LampState LampState
        {
            get { return lampState; }
            set
            {
                lampState = value;
                RaisePropertyChanged("LampState");
            }
        }

        public string LampLevelText
        {
            get { return lampLevelText; }
            set
            {
                lampLevelText = value;
                RaisePropertyChanged("LampLevelText");
            }
        }
        /// <summary>
        /// Rotation and flip choices; the constructor fills it with six entries in a fixed order.
        /// </summary>
        public ObservableCollection<P4WRateModel> WRateModels 
        {
            get { return wRateModels; }
            set 
            {
                wRateModels = value;
                RaisePropertyChanged("WRateModels");
            }
        }

        public Visibility FitScreenVisible
        {
            get { return fitScreenVisible; }
            set
            {
                fitScreenVisible = value;
                RaisePropertyChanged("FitScreenVisible");
            }
        }

        public bool IsSubMenuDisabled
        {
            get { return isSubMenuDisabled; }
            set
            {
                isSubMenuDisabled = value;
                RaisePropertyChanged("IsSubMenuDisabled");
            }
        }

        public bool IsSoftZoomDisabled
        {
            get { return isSoftZoomDisabled; }
            set
            {
                isSoftZoomDisabled = value;
                RaisePropertyChanged("IsSoftZoomDisabled");
            }
        }

        public bool IsDisableRotateSet
        {
            get { return isDisableRotateSet; }
            set
            {
                isDisableRotateSet = value;
                RaisePropertyChanged("IsDisableRotateSet");
            }
        }

        /// <summary>
        /// Set to true by Dispose for image panes; nothing in this class resets it.
        /// </summary>
        public bool IsImageDispose
        {
            get { return isImageDispose; }
            set
            {
                isImageDispose = value;
                RaisePropertyChanged("IsImageDispose");
            }
        }

        /// <summary>
        /// 裁剪信息
        /// </summary>
        public VisualizerCroppingModel CroppingModel
        {
            get { return croppingModel; }
            set
            {
                croppingModel = value;
                RaisePropertyChanged("CroppingModel");
            }
        }

        public bool IsDisableFreeZeenBox
        {
            get { return isDisableFreeZeenBox; }
            set
            {
                isDisableFreeZeenBox = value;
                RaisePropertyChanged("IsDisableFreeZeenBox");
            }
        }

        /// <summary>
        /// SDL渲染窗体宽度
        /// </summary>
        public double SDLWidth 
        {
            get { return sDLWidth; }
            set {
                sDLWidth = value;
                RaisePropertyChanged("SDLWidth");
            }
        }

        /// <summary>
        /// SDL渲染窗体高度
        /// </summary>
        public double SDLHeight 
        {
            get { return sDLHeight; }
            set
            {
                sDLHeight = value;
                RaisePropertyChanged("SDLHeight");
            }
        }

        public Stretch InnerViewboxStretch
        {
            get { return innerViewboxStretch; }
            set
            {
                innerViewboxStretch = value;
                RaisePropertyChanged("InnerViewboxStretch");
            }
        }

        public bool SubMenuChecked
        {
            get { return subMenuChecked; }
            set
            {
                subMenuChecked = value;
                RaisePropertyChanged("SubMenuChecked");
            }
        }

        public virtual bool IsResetLocation
        {
            get { return isResetLocation; }
            set
            {
                isResetLocation = value;
                RaisePropertyChanged("IsResetLocation");
            }
        }

        public virtual bool IsOrignal
        {
            get { return isOrignal; }
            set
            {
                isOrignal = value;
                RaisePropertyChanged("IsOrignal");
            }
        }

        public bool IsOneToOneDisable
        {
            get { return isOneToOneDisable; }
            set
            {
                isOneToOneDisable = value;
                RaisePropertyChanged("IsOneToOneDisable");
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// Needs a running Application: it reads the "MenuBackImage" resource, and the cast throws
        /// InvalidCastException if that resource holds a different type.
        /// </summary>
        public VisualizerModel(string uid)
        {
            Uid = uid;
            // The popup brush draws the menu background image at 70 percent opacity.
            PopImageBrush = new ImageBrush();
            PopImageBrush.ImageSource = (BitmapImage)Application.Current.Resources["MenuBackImage"];
            PopImageBrush.Opacity = 0.7;
            // The choices must exist before the next line runs, because FirstOrDefault on the
            // still-empty collection would leave CurRotate null.
            CreateWRateModels();
            CurRotate = WRateModels.FirstOrDefault();

            // SDL window size is copied once here; later changes to App.SoftwareModel reach this
            // model only if these properties are set again.
            SDLWidth = App.SoftwareModel.SDLWidth;
            SDLHeight = App.SoftwareModel.SDLHeight;

            // Only SDL2 turns WPF image rendering off; any other render mode turns it on.
            if (App.RenderMode == SRenderMode.SDL2)
            {
                IsWPFImageRender = false;
            }
            else
            {
                IsWPFImageRender = true;
            }
        }

        /// <summary>
        /// Adds the six rotation choices in the order 0, 90, 180, 270 degrees, flip, mirror. Each
        /// entry keeps its language key in DisplayKey beside the DisplayName text looked up from
        /// the current language package at this moment. The method appends without clearing, and
        /// here only the constructor calls it, on an empty collection.
        /// </summary>
        void CreateWRateModels()
        {
            WRateModels.Add(new P4WRateModel()
                { 
                  RateEnum= P4WRateEnum.Zero,
                  DisplayKey="Key_0DegreeText",
                  DisplayName = LanguageHelper.CurrentPackage["Key_0DegreeText"]
                });
            WRateModels.Add(new P4WRateModel() 
                {
                    RateEnum = P4WRateEnum.Ninety,
                    DisplayKey = "Key_90DegreeText",
                    DisplayName = LanguageHelper.CurrentPackage["Key_90DegreeText"]
                });
            WRateModels.Add(new P4WRateModel() 
                {
                    RateEnum = P4WRateEnum.HundredEighty,
                    DisplayKey = "Key_180DegreeText",
                    DisplayName = LanguageHelper.CurrentPackage["Key_180DegreeText"]
                });
            WRateModels.Add(new P4WRateModel()
                {
                    RateEnum = P4WRateEnum.TwoHundredSeventy,
                    DisplayKey = "Key_270DegreeText",
                    DisplayName = LanguageHelper.CurrentPackage["Key_270DegreeText"]
                });
            WRateModels.Add(new P4WRateModel()
            {
                RateEnum = P4WRateEnum.Flip,
                DisplayKey = "Key_FlipText",
                DisplayName = LanguageHelper.CurrentPackage["Key_FlipText"]
            });
            WRateModels.Add(new P4WRateModel()
            {
                RateEnum = P4WRateEnum.Mirror,
                DisplayKey = "Key_MirrorText",
                DisplayName = LanguageHelper.CurrentPackage["Key_MirrorText"]
            });
        }

        /// <summary>
        /// Releases the displayed frame by setting FrameSource to null, which also notifies
        /// bindings. Image panes with a path additionally get IsImageDispose set to true; video
        /// panes and empty panes do not. It does not touch the device.
        /// </summary>
        public void Dispose()
        {
            FrameSource = null;
            // Example: a pane with ImagePath set and IsVideoModel false gets IsImageDispose true;
            // a video pane only loses its frame.
            if (!string.IsNullOrEmpty(ImagePath) && !IsVideoModel)
            IsImageDispose = true;
        }

        /// <summary>
        /// Reads the lamp state from the camera for video panes that have a device key of 0 or
        /// more; other panes keep their current LampState.
        /// </summary>
        public void SetLampState()
        {
            if (IsVideoModel && Key >= 0)
            {
                int value = 0;
                // camGetLamp writes the lamp state into value through the ref parameter, and that
                // integer is then cast straight to LampState.
                int res = CamSDKHelper.camGetLamp(Key, ref value);
                LampState = (LampState)value;
            }
        }

        /// <summary>
        /// Sends a new mains frequency to the device and records it. Nothing happens for non-video
        /// panes, for a negative Key, or when the requested value already equals Frequency.
        /// </summary>
        public void SetFrequency(DeviceFrequency frequency)
        {
            if (IsVideoModel && Key >= 0)
            {
                if (Frequency != frequency)
                {
                    // Frequency changes only when a device with this Key is found in the list, so
                    // the stored value never claims a setting the device did not receive.
                    if (DeviceListOps.Instance.DeviceList != null && DeviceListOps.Instance.DeviceList.Any(o => o.CurrentDevice.Key == Key))
                    {
                        var dv = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == Key);
                        // The device takes an integer code: FiveTiHZ maps to 1 and every other
                        // value to 2. Example: requesting FiveTiHZ while Frequency is SixTiHZ
                        // calls SetFrequency(1) and then stores FiveTiHZ. GetFrequency uses the
                        // same mapping in reverse.
                        if (frequency == DeviceFrequency.FiveTiHZ)
                            dv.SetFrequency(1);
                        else
                            dv.SetFrequency(2);
                        Frequency = frequency;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the device's current frequency code and support flag into this model, under the
        /// same video-pane and Key conditions as SetFrequency.
        /// </summary>
        public void GetFrequency()
        {
            if (IsVideoModel && Key >= 0)
            {
                if (DeviceListOps.Instance.DeviceList != null)
                {
                    var dv = DeviceListOps.Instance.DeviceList.FirstOrDefault(o => o.CurrentDevice.Key == Key);
                    // With no device for this Key, Frequency and IsSupportFrequency keep their
                    // previous values.
                    if (dv == null) return;
                    {
                        // Code 1 becomes FiveTiHZ and any other code becomes SixTiHZ, mirroring
                        // the mapping used when setting.
                        if(dv.Frequency==1)
                        {
                            Frequency = DeviceFrequency.FiveTiHZ;
                        }
                        else
                        {
                            Frequency = DeviceFrequency.SixTiHZ;
                        }
                        // Copied from the device on every read, so the UI can hide the frequency
                        // option for devices that lack it.
                        IsSupportFrequency = dv.IsSupportFrequency;
                    }
                }

            }
        }

        /// <summary>
        /// Picks the inner viewbox fill mode by comparing the height-to-width ratio of the video
        /// resolution with that of the SDL window. Example: 1920x1080 gives 0.5625, and a 1280x1024
        /// window gives 0.8; since 0.5625 &lt;= 0.8 the result is UniformToFill. A 1080x1920 source
        /// gives about 1.78, so the result is Uniform. Division by zero does not throw for doubles:
        /// a zero resolution width gives Infinity or NaN, and both end in Uniform.
        /// </summary>
        public void ReSetViewboxStretch(double resolutionWidth,double resolutionHeight)
        {
            //获取分辨率的用高比例
            double resolutionProportion = resolutionHeight / resolutionWidth;
            //获取SDL窗体的高宽比例
            double sdlProportion = SDLHeight / SDLWidth;

            // Equal ratios count as the wide case and fill the window.
            if (resolutionProportion <= sdlProportion)
            {
                InnerViewboxStretch = Stretch.UniformToFill;
            }
            else
            {
                InnerViewboxStretch = Stretch.Uniform;
            }
        }

        public void InitilizationSubCamera(MainDevice device, bool isOverScreen)
        {
        }

        /// <summary>
        /// Builds a new model and copies each property through its setter, so every assignment
        /// raises its notification on the copy. Reference-type values such as CroppingModel,
        /// Resolutions, SubItems, WRateModels, PopImageBrush, FrameSource, SDevie, CurResolution
        /// and CurRotate are shared, not duplicated.
        /// </summary>
        public VisualizerModel Clone()
        {
            // The constructor runs in full, with its resource read and its own rotation list, but
            // the Uid and WRateModels it creates are replaced further down.
            var model = new VisualizerModel(Guid.NewGuid().ToString());
            model.BackLightVisible = BackLightVisible;
            model.BacklightValue = BacklightValue;
            model.MaxBacklight = MaxBacklight;
            model.MinBacklight = MinBacklight;
            model.DefaultBacklightValue = DefaultBacklightValue;
            model.IsOpenBacklight = IsOpenBacklight;
            model.BrightnessValue = BrightnessValue;
            model.BrightnessVisible = BrightnessVisible;
            model.CameraSetEnabled = CameraSetEnabled;
            model.Col = Col;
            model.CroppingModel = CroppingModel;
            model.CurResolution = CurResolution;
            model.CurRotate = CurRotate;
            model.DefaultBrightness = DefaultBrightness;
            model.DevicePid = DevicePid;
            model.DeviceScale = DeviceScale;
            model.DeviceVid = DeviceVid;
            model.FitScreenVisible = FitScreenVisible;
            model.FocusVisibility = FocusVisibility;
            model.FrameSource = FrameSource;
            model.Frequency = Frequency;
            // ImagePath sets IsEmpty on the copy; the direct IsEmpty copy below and then
            // IsVideoModel (true forces false) overwrite that.
            model.ImagePath = ImagePath;
            model.ImageScaleX = ImageScaleX;
            model.ImageScaleY = ImageScaleY;
            model.InnerViewboxStretch = InnerViewboxStretch;
            model.IsChangeX = IsChangeX;
            model.IsChangeY = IsChangeY;
            model.IsDeviceScale = IsDeviceScale;
            model.IsDeviceTransform = IsDeviceTransform;
            model.IsDisableFreeZeenBox = IsDisableFreeZeenBox;
            model.IsDisableRotateSet = IsDisableRotateSet;
            model.IsEmpty = IsEmpty;
            model.IsFreenZeenVideo = IsFreenZeenVideo;
            model.IsImageDispose = IsImageDispose;
            model.IsMoveDisabled = IsMoveDisabled;
            model.IsOneToOne = IsOneToOne;
            model.IsOpenBrightness = IsOpenBrightness;
            model.IsOriginalSizeChanged = IsOriginalSizeChanged;
            model.IsSelected = IsSelected;
            model.IsShowCopyFrame = IsShowCopyFrame;
            model.IsShowFous = IsShowFous;
            model.IsSoftZoomDisabled = IsSoftZoomDisabled;
            model.IsSubMenuDisabled = IsSubMenuDisabled;
            model.IsSupportFrequency = IsSupportFrequency;
            model.IsVideoModel = IsVideoModel;
            model.IsWPFImageRender = IsWPFImageRender;
            model.Key = Key;
            model.LampLevelText = LampLevelText;
            model.LampState = LampState;
            model.LampVisible = LampVisible;
            model.MaxBrightness = MaxBrightness;
            model.MaxDeviceScale = MaxDeviceScale;
            model.MaxScale = MaxScale;
            // Placement is assigned later and its setter replaces MenuMargin, so the copy's margin
            // follows its Placement rather than this value.
            model.MenuMargin = MenuMargin;
            model.MinBrightness = MinBrightness;
            model.MinDeviceScale = MinDeviceScale;
            model.MinScale = MinScale;
            model.OriginalHeight = OriginalHeight;
            model.OriginalWidth = OriginalWidth;
            model.Placement = Placement;
            model.PopImageBrush = PopImageBrush;
            model.RectRecogCurPoint = RectRecogCurPoint;
            model.RectRecogStartPoint = RectRecogStartPoint;
            model.ResolutionEnabled = ResolutionEnabled;
            model.Resolutions = Resolutions;
            // Rotate and Scale skip unchanged values, so copying a value equal to the copy's own
            // default raises no notification.
            model.Rotate = Rotate;
            model.Row = Row;
            model.Scale = Scale;
            model.SDevie = SDevie;
            model.SDLHeight = SDLHeight;
            model.SDLWidth = SDLWidth;
            model.SubCameraScale = SubCameraScale;
            model.SubItems = SubItems;
            model.SubMenuChecked = SubMenuChecked;
            model.ToolBDMargin = ToolBDMargin;
            // Assigning the source Uid means the copy and the original share an identifier,
            // despite the Guid passed to the constructor.
            model.Uid = Uid;
            model.VideoScaleX = VideoScaleX;
            model.VideoScaleY = VideoScaleY;
            model.ViewMode = ViewMode;
            // After this line the copy's CurRotate belongs to the shared list, matching the
            // original's selection.
            model.WRateModels = WRateModels;
            return model;
        }
        #region 接口实现
        public virtual void SetAngle(int devKey , int angle)
        {

        }

        public virtual void Mirror(int devKey)
        {

        }

        public virtual void Flip(int devKey)
        {

        }

        public virtual void RefreshView(System.Windows.Media.ImageSource imageSource)
        {

        }

        public virtual void ResetAllPTZ(int devKey)
        {

        }

        /// <summary>
        /// The default returns 1 and leaves currentScale unchanged.
        /// </summary>
        public virtual double SoftZoom(int type, int devKey,ref double currentScale) 
        {
            return 1;
        }

        /// <summary>
        /// The default returns an empty System.Drawing.Rectangle, with zero position and size.
        /// </summary>
        public virtual Rectangle GetVideoRect(int devKey, double orignalWidth, double orignalHeight) 
        {
            return default(Rectangle);
        }

        public virtual void OffsetView(bool isMain, ref double offsetX, ref double offsetY)
        { 
        
        }

        public virtual void SetFreeZeen(MainDevice dv, int winKey, bool isFreeZeen) 
        {
        
        }

        public virtual void SetViewOrignal(int devKey, bool isOrignal) 
        {
        
        }

        public virtual void ResetLocaltionByKey(int devKey) 
        { 
        
        }

        public virtual void SetViewOpmation(int devKey) 
        {
        
        }

        /// <summary>
        /// Ignores devKey and reports this pane's selected rotation; it throws
        /// NullReferenceException if CurRotate has been set to null.
        /// </summary>
        public virtual P4WRateEnum GetCurrentAngleByKey(int devKey)
        { 
            return CurRotate.RateEnum;
        }

        public virtual void SetScaleByAnyCenter(int devKey, double centerX, double centerY, double scaleValue) 
        { 
        
        }
        #endregion
        #endregion
    }
}
