/*
 * Holds the bindable state of the visualizer screen: visibility flags, layout margins and widths,
 * ink and drawing settings, magnifier position, split-grid sizes, label strings and command slots.
 * Most properties follow one pattern: the setter writes a backing field and then raises
 * PropertyChanged under a literal name. Some setters first skip unchanged values. Two setters also
 * update other state. DrawCount switches the toolbar's canvas-select flag through the shared
 * ViewModelLocator. PreviewType drives IsNormalType, which in turn picks BackBrush.
 * InitializedAttribute starts the device-list service and sets the starting visibility of the
 * video and quit button.
 */
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.Models;
using SoltaRix.Models.Visualizer;
using SoltaRix.Services;
using SoltaRix.Models.VideoManager;
using SoltaRix.Views;
using LanleVel.MVVM.Framework;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SoltaRix.Helpers;

namespace SoltaRix.ViewModels.Visualizer
{
    public partial class VisualizerViewModel : BaseViewModel, ISizeOptionModel
    {
        #region 属性
        /// <summary>
        /// Command slots are plain auto-properties that raise no change notification, so a command
        /// assigned after the view has bound will not reach it. Every command must be set before
        /// binding. XAML must use the names exactly as spelled here.
        /// </summary>
        public ICommand DeleteOneCommad { get; set; }
        /// <summary>
        /// Setters without an equality guard, like this one, raise PropertyChanged on every
        /// assignment, even when the value is unchanged. Listeners must therefore tolerate repeated
        /// notifications.
        /// </summary>
        public Visibility AreaCaptureVisible
        {
            get { return areaCaptureVisible; }
            set
            {
                areaCaptureVisible = value;
                RaisePropertyChanged("AreaCaptureVisible");
            }
        }
        /// <summary>
        /// Assigning a new collection raises MainDevices. Adding or removing items in the existing
        /// ObservableCollection raises only the collection's own change events, not this
        /// property's.
        /// </summary>
        public ObservableCollection<DeviceModel> MainDevices
        {
            get { return mainDeives; }
            set
            {
                mainDeives = value;
                RaisePropertyChanged("MainDevices");
            }
        }
        /// <summary>
        /// Thickness is a struct, so the whole margin is replaced on each set. To change one side,
        /// build a new Thickness and assign it.
        /// </summary>
        public Thickness QuitBtnMargin
        {
            get { return quitBtnMargin; }
            set
            {
                quitBtnMargin = value;
                RaisePropertyChanged("QuitBtnMargin");
            }
        }
        public Thickness AnglePathMargin
        {
            get { return anglePathMargin; }
            set
            {
                anglePathMargin = value;
                RaisePropertyChanged("AnglePathMargin");
            }
        }
        /// <summary>
        /// The literal passed to RaisePropertyChanged must match the property name exactly,
        /// including its spelling. If the property is renamed and the string is not, bindings
        /// silently stop updating.
        /// </summary>
        public Visibility FullSreenUCVisibility
        {
            get { return fullSreenUCVisibility; }
            set
            {
                // Guarded setters return early when the new value equals the stored one. A
                // same-value assignment then neither writes the field nor raises PropertyChanged.
                if (fullSreenUCVisibility == value) return;
                fullSreenUCVisibility = value;
                RaisePropertyChanged("FullSreenUCVisibility");
            }
        }
        /// <summary>
        /// No range check is applied. Any int, including zero or a negative value, is stored and
        /// published as given.
        /// </summary>
        public int SHFolderCol
        {
            get { return sHFolderCol; }
            set
            {
                sHFolderCol = value;
                RaisePropertyChanged("SHFolderCol");
            }
        }
        public bool IsOverScreen
        {
            get { return isOverScreen; }
            set
            {
                isOverScreen = value;
                RaisePropertyChanged("IsOverScreen");
            }
        }
        /// <summary>
        /// The property shares its name with its enum type. Inside this class, C# resolves the name
        /// to the type or the member depending on how it is used.
        /// </summary>
        public CurTainType CurTainType
        {
            get { return curTainType; }
            set
            {
                curTainType = value;
                RaisePropertyChanged("CurTainType");
            }
        }
        /// <summary>
        /// The guard compares doubles exactly. Setting 1.0 after 1.0 is skipped, but 1.0 after
        /// 0.9999999 raises. Because NaN never equals NaN, assigning NaN twice raises both times.
        /// </summary>
        public double InkCanvasResolution
        {
            get { return inkCanvasResolution; }
            set
            {
                if (inkCanvasResolution == value) return;
                inkCanvasResolution = value;
                RaisePropertyChanged("InkCanvasResolution");
            }
        }
        public double EraserWidth
        {
            get { return eraserWidth; }
            set
            {
                if (eraserWidth == value) return;
                eraserWidth = value;
                RaisePropertyChanged("EraserWidth");
            }
        }
        public bool IsOpenMouseForFigTrans
        {
            get { return isOpenMouseForFigTrans; }
            set
            {
                isOpenMouseForFigTrans = value;
                RaisePropertyChanged("IsOpenMouseForFigTrans");
            }
        }
        public Visibility CustomInkCanvasVisibility
        {
            get { return customInkcanvasVisibility; }
            set
            {
                if (customInkcanvasVisibility == value) return;
                customInkcanvasVisibility = value;
                RaisePropertyChanged("CustomInkCanvasVisibility");
            }
        }
        public Visibility WhiteCanvasVisible
        {
            get { return whiteCanvasVisible; }
            set
            {
                whiteCanvasVisible = value;
                RaisePropertyChanged("WhiteCanvasVisible");
            }
        }
        /// <summary>
        /// Enum comparison by value. Selecting the current draw type again produces no
        /// notification.
        /// </summary>
        public DrawTypeEnum DrawType
        {
            get { return drawType; }
            set
            {
                if (drawType == value) return;
                drawType = value;
                RaisePropertyChanged("DrawType");
            }
        }
        /// <summary>
        /// No guard here, so reassigning the same FontFamily still raises PropertyChanged.
        /// </summary>
        public FontFamily CurFontFamily
        {
            get { return curFontFamily; }
            set
            {
                curFontFamily = value;
                RaisePropertyChanged("CurFontFamily");
            }
        }
        /// <summary>
        /// The bold, italic and underline flags are independent and unguarded. Each set raises its
        /// own notification regardless of the previous value.
        /// </summary>
        public bool IsFontBold
        {
            get { return isFontBold; }
            set
            {
                isFontBold = value;
                RaisePropertyChanged("IsFontBold");
            }
        }
        public bool IsFontItalics
        {
            get { return isFontItalics; }
            set
            {
                isFontItalics = value;
                RaisePropertyChanged("IsFontItalics");
            }
        }
        public bool IsFontUnderLine
        {
            get { return isFontUnderLine; }
            set
            {
                isFontUnderLine = value;
                RaisePropertyChanged("IsFontUnderLine");
            }
        }
        /// <summary>
        /// Stroke width uses the same exact-double guard as InkCanvasResolution.
        /// </summary>
        public double DrawWidth
        {
            get { return drawWidth; }
            set
            {
                if (drawWidth == value) return;
                drawWidth = value;
                RaisePropertyChanged("DrawWidth");
            }
        }
        /// <summary>
        /// Besides storing the count, the setter keeps the toolbar's canvas-select availability in
        /// step with whether any drawing exists.
        /// </summary>
        public int DrawCount
        {
            get { return drawCount; }
            set
            {
                // The field is written before the toolbar is touched, so code reading DrawCount
                // during the toolbar update already sees the new count.
                drawCount = value;
                // Only a strictly positive count enables selection. For example, 3 sets the flag
                // to true, while 0 or a negative value such as -1 sets it to false.
                if (value > 0)
                {
                    // Each link of the chain (GetInstance, ToolBarViewModel, ToolBarParameter) is
                    // dereferenced without a null check. All of them must exist before DrawCount
                    // is first set.
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCanvasSelectEnable = true;
                }
                else
                    ViewModelLocator.GetInstance().ToolBarViewModel.ToolBarParameter.IsCanvasSelectEnable = false;
                // DrawCount is unguarded. Assigning the same count rewrites the toolbar flag and
                // raises the notification again.
                RaisePropertyChanged("DrawCount");
            }
        }
        public Visibility MagnifierVisibility
        {
            get { return magnifierVisibility; }
            set
            {
                if (magnifierVisibility == value) return;
                magnifierVisibility = value;
                RaisePropertyChanged("MagnifierVisibility");
            }
        }
        /// <summary>
        /// SolidColorBrush does not overload ==, so the guard compares references. A new brush with
        /// the same color as the current one still counts as a change and raises.
        /// </summary>
        public SolidColorBrush DrawColor
        {
            get { return drawColor; }
            set
            {
                if (drawColor == value) return;
                drawColor = value;
                RaisePropertyChanged("DrawColor");
            }
        }
        /// <summary>
        /// Stored as an int, so fractional magnification is not representable here. The guard skips
        /// equal values.
        /// </summary>
        public int MagnifierScale
        {
            get { return magnifierScale; }
            set
            {
                if (magnifierScale == value) return;
                magnifierScale = value;
                RaisePropertyChanged("MagnifierScale");
            }
        }
        /// <summary>
        /// MagnifierLeft and MagnifierTop are set separately. Moving the magnifier diagonally
        /// raises two notifications, and a listener may briefly see the new left with the old top.
        /// </summary>
        public double MagnifierLeft
        {
            get { return magnifierLeft; }
            set
            {
                if (magnifierLeft == value) return;
                magnifierLeft = value;
                RaisePropertyChanged("MagnifierLeft");
            }
        }
        public double MagnifierTop
        {
            get { return magnifierTop; }
            set
            {
                if (magnifierTop == value) return;
                magnifierTop = value;
                RaisePropertyChanged("MagnifierTop");
            }
        }
        public bool IsCanvasEdit
        {
            get { return isCanvasEdit; }
            set
            {
                isCanvasEdit = value;
                RaisePropertyChanged("IsCanvasEdit");
            }
        }
        public Visibility CurTainVisible
        {
            get { return curTainVisible; }
            set
            {
                curTainVisible = value;
                RaisePropertyChanged("CurTainVisible");
            }
        }
        /// <summary>
        /// Stored as given with no unit conversion or range check.
        /// </summary>
        public int DisappearTime
        {
            get { return disappearTime; }
            set
            {
                disappearTime = value;
                RaisePropertyChanged("DisappearTime");
            }
        }
        /// <summary>
        /// Same unguarded pattern written on one line. The model reference is replaced wholesale.
        /// </summary>
        public AerialModel AerialModel { get { return aerialModel; } set { aerialModel = value; RaisePropertyChanged("AerialModel"); } }
        public ObservableCollection<string> SplitLineModels
        {
            get { return splitLineModels; }
            set
            {
                splitLineModels = value;
                RaisePropertyChanged("SplitLineModels");
            }
        }
        /// <summary>
        /// SplitLineRows and SplitLineCols are stored separately from Row and Col. Changing one
        /// pair does not update the other.
        /// </summary>
        public int SplitLineRows
        {
            get { return splitLineRows; }
            set
            {
                splitLineRows = value;
                RaisePropertyChanged("SplitLineRows");
            }
        }
        public int SplitLineCols
        {
            get { return splitLineCols; }
            set
            {
                splitLineCols = value;
                RaisePropertyChanged("SplitLineCols");
            }
        }
        public Visibility FigureMaskVisible
        {
            get { return figureMaskVisible; }
            set
            {
                figureMaskVisible = value;
                RaisePropertyChanged("FigureMaskVisible");
            }
        }
        /// <summary>
        /// The ellipse and the four edge masks each have their own flag. Showing one does not hide
        /// the others.
        /// </summary>
        public Visibility EllispeMaskVisible
        {
            get { return ellispeMaskVisible; }
            set
            {
                ellispeMaskVisible = value;
                RaisePropertyChanged("EllispeMaskVisible");
            }
        }
        public Visibility RightMaskVisible
        {
            get { return rightMaskVisible; }
            set
            {
                rightMaskVisible = value;
                RaisePropertyChanged("RightMaskVisible");
            }
        }
        public Visibility DownMaskVisible
        {
            get { return downMaskVisible; }
            set
            {
                downMaskVisible = value;
                RaisePropertyChanged("DownMaskVisible");
            }
        }
        public Visibility LeftMaskVisible
        {
            get { return leftMaskVisible; }
            set
            {
                leftMaskVisible = value;
                RaisePropertyChanged("LeftMaskVisible");
            }
        }
        public Visibility UpMaskVisible
        {
            get { return upMaskVisible; }
            set
            {
                upMaskVisible = value;
                RaisePropertyChanged("UpMaskVisible");
            }
        }
        /// <summary>
        /// Assigning a preview type also recomputes IsNormalType, and through it BackBrush. Callers
        /// should set PreviewType rather than those two directly when the mode changes.
        /// </summary>
        public VisualPreviewEnum PreviewType
        {
            get { return previewType; }
            set
            {
                // The field is stored first, so handlers reacting to the IsNormalType or BackBrush
                // notifications read the new PreviewType.
                previewType = value;
                // Only Normal counts as normal. For example, Normal gives IsNormalType true and
                // the scheme background, while any other enum value gives false and black.
                if (value == VisualPreviewEnum.Normal)
                {
                    IsNormalType = true;
                }
                else
                {
                    IsNormalType = false;
                }
                // The resulting notification order is IsNormalType, then BackBrush, then
                // PreviewType last.
                RaisePropertyChanged("PreviewType");
            }
        }
        /// <summary>
        /// Unguarded. Setting the same value still reassigns BackBrush and raises both
        /// notifications.
        /// </summary>
        public bool IsNormalType
        {
            get { return isNormalType; }
            set
            {
                isNormalType = value;
                if (value)
                {
                    // The explicit cast throws InvalidCastException if the "SchemeBackground"
                    // resource holds a brush type other than SolidColorBrush.
                    BackBrush = (SolidColorBrush)App.Current.Resources["SchemeBackground"];
                }
                else
                {
                    // Brushes.Black is a shared frozen brush. It cannot be modified through
                    // BackBrush; replace it with a new brush instead.
                    BackBrush = Brushes.Black;
                }

                // Raised after BackBrush, so observers of IsNormalType find the background already
                // switched.
                RaisePropertyChanged("IsNormalType");
            }
        }
        public VisualPIPCameraModel PIPCamera
        {
            get { return pIPCamera; }
            set
            {
                pIPCamera = value;
                RaisePropertyChanged("PIPCamera");
            }
        }
        public ObservableCollection<VisualizerModel> VisualizerModels
        {
            get { return visualizerModels; }
            set
            {
                visualizerModels = value;
                RaisePropertyChanged("VisualizerModels");
            }
        }
        /// <summary>
        /// Not checked against VisualizerModels, so the current model may be an instance that is
        /// not in that collection, or null.
        /// </summary>
        public VisualizerModel CurVisualModel
        {
            get { return curVisualModel; }
            set
            {
                curVisualModel = value;
                RaisePropertyChanged("CurVisualModel");
            }
        }
        /// <summary>
        /// Row and Col are independent and unvalidated. Any int, including zero or negatives, is
        /// published as given.
        /// </summary>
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
        /// The guard keeps repeated show or hide requests from re-raising IsVideoShowing.
        /// </summary>
        public bool IsVideoShowing
        {
            get { return isVideoShowing; }
            set
            {
                if (isVideoShowing == value) return;
                isVideoShowing = value;
                RaisePropertyChanged("IsVideoShowing");
            }
        }
        /// <summary>
        /// String == compares contents, so assigning equal text held in a different string instance
        /// is skipped.
        /// </summary>
        public string LoadText
        {
            get { return loadText; }
            set
            {
                if (loadText == value) return;
                loadText = value;
                RaisePropertyChanged("LoadText");
            }
        }
        /// <summary>
        /// Unlike LoadText, this has no guard, and every assignment raises even when the text is
        /// unchanged.
        /// </summary>
        public string LoadDetailsText
        {
            get { return loadDetailsText; }
            set
            {
                loadDetailsText = value;
                RaisePropertyChanged("LoadDetailsText");
            }
        }
        /// <summary>
        /// BackBrush is publicly settable, but the next IsNormalType assignment overwrites whatever
        /// was set here.
        /// </summary>
        public SolidColorBrush BackBrush
        {
            get { return backBrush; }
            set
            {
                backBrush = value;
                RaisePropertyChanged("BackBrush");
            }
        }
        /// <summary>
        /// One-line form of the unguarded visibility setter.
        /// </summary>
        public Visibility QuitBtnVisible { get { return quitBtnVisible; } set { quitBtnVisible = value; RaisePropertyChanged("QuitBtnVisible"); } }
        /// <summary>
        /// The flag and WhiteBorderColor are stored separately. Toggling the flag does not change
        /// the color.
        /// </summary>
        public bool IsWhiteBorder
        {
            get { return isWhiteBorder; }
            set
            {
                isWhiteBorder = value;
                RaisePropertyChanged("IsWhiteBorder");
            }
        }
        public Visibility SplitGirdVisible
        {
            get { return splitGirdVisible; }
            set
            {
                splitGirdVisible = value;
                RaisePropertyChanged("SplitGirdVisible");
            }
        }
        /// <summary>
        /// InitializedAttribute writes this property's field directly, so that first value arrives
        /// without a PropertyChanged for WhiteBorderColor.
        /// </summary>
        public SolidColorBrush WhiteBorderColor
        {
            get { return whiteBorderColor; }
            set
            {
                whiteBorderColor = value;
                RaisePropertyChanged("WhiteBorderColor");
            }
        }
        public bool IsShowToolBar
        {
            get { return isShowToolBar; }
            set
            {
                isShowToolBar = value;
                RaisePropertyChanged("IsShowToolBar");
            }
        }
        public bool IsShowFolderChecked
        {
            get { return isShowFolderChecked; }
            set
            {
                isShowFolderChecked = value;
                RaisePropertyChanged("IsShowFolderChecked");
            }
        }
        public SolidColorBrush CanvasGridBackground
        {
            get { return canvasGridBackground; }
            set
            {
                canvasGridBackground = value;
                RaisePropertyChanged("CanvasGridBackground");
            }
        }
        /// <summary>
        /// Unguarded boolean, stored and raised on every set.
        /// </summary>
        public bool XPopIsStaysOpen
        {
            get { return xPopIsStaysOpen; }
            set
            {
                xPopIsStaysOpen = value;
                RaisePropertyChanged("XPopIsStaysOpen");
            }
        }
        /// <summary>
        /// Replacing the nested view model raises one notification. Changes made inside the
        /// existing instance do not raise this property.
        /// </summary>
        public StopMotionViewModel StopMotionViewModel
        {
            get { return stopMotionViewModel; }
            set
            {
                stopMotionViewModel = value;
                RaisePropertyChanged("StopMotionViewModel");
            }
        }
        /// <summary>
        /// Display strings all use the unguarded one-line pattern. Reassigning a label, even with
        /// identical text, raises its notification.
        /// </summary>
        public string BacklightText { get { return backlightText; } set { backlightText = value; RaisePropertyChanged("BacklightText"); } }
        public string ResetText { get { return resetText; } set { resetText = value; RaisePropertyChanged("ResetText"); } }
        public string SelectResolutionText { get { return selectResolutionText; } set { selectResolutionText = value; RaisePropertyChanged("SelectResolutionText"); } }
        public string CameraSelectText { get { return cameraSelectText; } set { cameraSelectText = value; RaisePropertyChanged("CameraSelectText"); } }
        public string SwitchToVideoText { get { return switchToVideoText; } set { switchToVideoText = value; RaisePropertyChanged("SwitchToVideoText"); } }
        public string EmptyTip { get { return emptyTip; } set { emptyTip = value; RaisePropertyChanged("EmptyTip"); } }
        public string FitScreenText { get { return fitScreenText; } set { fitScreenText = value; RaisePropertyChanged("FitScreenText"); } }
        public string FousText { get { return fousText; } set { fousText = value; RaisePropertyChanged("FousText"); } }
        public string FreezeVideoText { get { return freezeVideoText; } set { freezeVideoText = value; RaisePropertyChanged("FreezeVideoText"); } }
        public string ZoomOutText { get { return zoomOutText; } set { zoomOutText = value; RaisePropertyChanged("ZoomOutText"); } }
        public string ZoomInText { get { return zoomInText; } set { zoomInText = value; RaisePropertyChanged("ZoomInText"); } }
        public string RightRateText { get { return rightRateText; } set { rightRateText = value; RaisePropertyChanged("RightRateText"); } }
        public string LeftRateText { get { return leftRateText; } set { leftRateText = value; RaisePropertyChanged("LeftRateText"); } }
        public string RotateText { get { return rotateText; } set { rotateText = value; RaisePropertyChanged("RotateText"); } }
        public string HFlipText { get { return hFlipText; } set { hFlipText = value; RaisePropertyChanged("HFlipText"); } }
        public string VFlipText { get { return vFlipText; } set { vFlipText = value; RaisePropertyChanged("VFlipText"); } }
        public string LampText { get { return lampText; } set { lampText = value; RaisePropertyChanged("LampText"); } }
        public string BrightnessText { get { return brightnessText; } set { brightnessText = value; RaisePropertyChanged("BrightnessText"); } }
        /// <summary>
        /// These commands, like every ICommand property in this class, have no backing field and no
        /// notification.
        /// </summary>
        public ICommand XChangeCommand { get; set; }
        public ICommand YChangeCommand { get; set; }
        public ICommand RightRateCommand { get; set; }
        public ICommand LeftRateCommand { get; set; }
        public ICommand ZoomInCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public ICommand FreeZeenVideoCommand { get; set; }
        public ICommand FitScreenCommand { get; set; }
        public ICommand FousCommand { get; set; }
        public ICommand FigureMaskCloseCommand { get; set; }
        public ICommand EllispeMaskCloseCommand { get; set; }
        public ICommand RectRecogUpCommand { get; set; }
        public ICommand SubCameraSelectChangedCommand { get; set; }
        public ICommand QuitFullScreenCommand { get; set; }
        public ICommand ShowToolBarCommand { get; set; }
        public ICommand HideToolBarCommand { get; set; }
        public ICommand LoadedCommand { get; set; }
        public ICommand ShowFolderCheckedCommand { get; set; }
        public ICommand HideFolderCheckedCommad { get; set; }
        public ICommand SelectCameraCommand { get; set; }
        public ICommand SelectResolutionCommand { get; set; }
        public ICommand SwitchToVideoCommand { get; set; }
        public ICommand CloseMagiferCommand { get; set; }
        public ICommand LampCommand { get; set; }
        public ICommand BrightnessChangedCommand { get; set; }
        public ICommand ResetBrightnessCommand { get; set; }
        public ICommand OpenBrughtnessSetCommand { get; set; }
        public ICommand OpenSubMenuCheckedCommand { get; set; }
        public ICommand SelectRotateCommand { get; set; }
        public ICommand ScaleValueChangedCommand { get; set; }
        public ICommand OpenScaleSetCommand { get; set; }
        public ICommand Mouse_ScaleChangedCommand { get; set; }
        public ICommand OpenRotateSetCommand { get; set; }
        public ICommand Mouse_ButtonDownCommand { get; set; }
        public ICommand Mouse_MoveCommand { get; set; }
        public ICommand Mouse_UpCommand { get; set; }
        public ICommand AerialInnerScaleChanedCommand { get; set; }
        public ICommand AerialOffsetChangedCommand { get; set; }
        public ICommand OBDSelectedCommand { get; set; }
        public ICommand AerialLoadCommand { get; set; }
        public ICommand AreaCaptureCommand { get; set; }
        public ICommand CloseAreaCaptureCommand { get; set; }
        public ICommand OpenCameraMenuCommand { get; set; }
        public ICommand ManipulationStartedCommand { get; set; }
        public ICommand ManipulationDeltaCommand { get; set; }
        public ICommand ManipulationCompletedCommand { get; set; }
        public ICommand ManipulationStartingCommand { get; set; }
        /// <summary>
        /// Private auto-properties such as this one are internal state only. They raise nothing and
        /// cannot be targets of data binding.
        /// </summary>
        private SoltaRix.Enums.VP.ManipulationEnum manipulationEnum { get; set; }
        public ICommand HZChangedCommand { get; set; }
        public ICommand OpenBacklightSetCommand { get; set; }
        public ICommand BacklightChangedCommand { get; set; }
        public ICommand ResetBacklightCommand { get; set; }
        public ICommand MouseUpForDargCommand { get; set; }
        /// <summary>
        /// These three flags are private and unnotified. Their meaning depends on the code that
        /// reads them, as none of it is in this class body.
        /// </summary>
        private bool isDisableSoftMove { get; set; }
        private bool isChangingSubDev { get; set; }
        private bool preSubDevState { get; set; }
        /// <summary>
        /// Layout sizes are doubles stored without a guard or range check. A negative or NaN width
        /// is passed straight to the binding.
        /// </summary>
        public double LeftToolBarWidth
        {
            get { return leftToolBarWidth; }
            set
            {
                leftToolBarWidth = value;
                RaisePropertyChanged("LeftToolBarWidth");
            }
        }
        /// <summary>
        /// Width and height are separate properties, so resizing both raises two notifications.
        /// </summary>
        public double SHBtnWidth
        {
            get { return shBtnWidth; }
            set
            {
                shBtnWidth = value;
                RaisePropertyChanged("SHBtnWidth");
            }
        }
        public double SHBtnHeight
        {
            get { return shBtnHeight; }
            set
            {
                shBtnHeight = value;
                RaisePropertyChanged("SHBtnHeight");
            }
        }
        public double QuitBtnColWidth
        {
            get { return quitBtnColWidth; }
            set
            {
                quitBtnColWidth = value;
                RaisePropertyChanged("QuitBtnColWidth");
            }
        }
        /// <summary>
        /// A private reference to the concrete view. Being private, it is not part of the bindable
        /// surface.
        /// </summary>
        private VisualizerView view { get; set; }
        private bool isDeskModel { get; set; }
        private bool isSplitScreen { get; set; }
        /// <summary>
        /// As a const, this value is fixed at compile time and cannot change at run time.
        /// </summary>
        private const int MaxScreenCount = 4;

        /// <summary>
        /// Backing fields for the public properties. Writing a field directly, as
        /// InitializedAttribute does for whiteBorderColor, bypasses both the equality guards and
        /// PropertyChanged.
        /// </summary>
        private CurTainType curTainType;
        private double inkCanvasResolution;
        private double eraserWidth;
        private DrawTypeEnum drawType;
        private FontFamily curFontFamily;
        private bool isFontBold;
        private bool isFontItalics;
        private bool isFontUnderLine;
        private double drawWidth;
        private int drawCount;
        private SolidColorBrush drawColor;

        private int splitLineRows;
        private int splitLineCols;

        private VisualizerModel curVisualModel;
        private int row;
        private int col;
        private bool isVideoShowing;
        private string loadText;
        private string loadDetailsText;
        private Visibility splitGirdVisible;
        private SolidColorBrush whiteBorderColor;
        private bool xPopIsStaysOpen;
        private StopMotionViewModel stopMotionViewModel;
        /// <summary>
        /// Backing fields for the label strings. They start as null until assigned.
        /// </summary>
        private string backlightText;
        private string resetText;
        private string selectResolutionText;
        private string cameraSelectText;
        private string switchToVideoText;
        private string emptyTip;
        private string fitScreenText;
        private string fousText;
        private string freezeVideoText;
        private string zoomOutText;
        private string zoomInText;
        private string rightRateText;
        private string leftRateText;
        private string rotateText;
        private string hFlipText;
        private string vFlipText;
        private string lampText;
        private string brightnessText;
        private string scaleText;
        #endregion

        #region 内部成员
        /// <summary>
        /// Initialization override that starts the device-list service, publishes the starting
        /// visibility of the video and quit button, and seeds the border color.
        /// </summary>
        protected override void InitializedAttribute()
        {
            // The service is reached through a static Instance, so every caller shares the same
            // running service.
            SwitchDeviceListModelSvc.Instance.Start();
            // Assigned through the guarded property. If the field is already false, no
            // notification is raised.
            IsVideoShowing = false;
            // Assigned through the property, so a QuitBtnVisible notification is raised.
            QuitBtnVisible = Visibility.Collapsed;
            // Writes the field directly, so no WhiteBorderColor notification is raised. The same
            // cast rule as in IsNormalType applies to "SchemeBackground".
            whiteBorderColor = (SolidColorBrush)App.Current.Resources["SchemeBackground"];
        }

        /// <summary>
        /// The getter is expression-bodied, but the setter keeps the usual unguarded notify
        /// pattern.
        /// </summary>
        public string ScaleText { get => scaleText; set { scaleText = value; RaisePropertyChanged("ScaleText"); } }
        public SolidColorBrush MainGridBackground
        {
            get { return mainGridBackground; }
            set { mainGridBackground = value; RaisePropertyChanged("MainGridBackground"); }
        }

        /// <summary>
        /// Touch commands are plain auto-properties and must be assigned before the view binds to
        /// them.
        /// </summary>
        public ICommand M_PreviewTouchDownCommand { get; set; }
        public ICommand M_PreviewTouchMoveCommand { get; set; }
        public ICommand M_PreviewTouchUpCommand { get; set; }

        /// <summary>
        /// Private and unnotified, so it holds the capture type for internal use only and cannot be
        /// bound.
        /// </summary>
        private SoltaRix.Enums.VP.CaptureType CurrentCaptureType { get; set; }
        #endregion
    }
}
