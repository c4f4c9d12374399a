/*
 * Holds one navigation's tool bar state for binding: which buttons show, which tools are checked,
 * drawing and text settings, view switches such as magnifier and grid lines, and the navigation's
 * options. It keeps no rules of its own: each setter stores the value and raises a change notice
 * under the property's name every time, so flags that look exclusive, such as the tool checks or
 * the three magnifier scales, hold whatever mix callers assign. Fields start at type defaults:
 * false, zero, null, and Visible for every Visibility member because Visible is that enum's zero
 * value.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Enums.VP;
using SoltaRix.OCR.ViewModels.SubViewModels;
using System.Windows;
using System.Windows.Media;

namespace SoltaRix.Models.Navigation
{
    /// <summary>
    /// The state of the tool bar of a navigation: which tools are shown, which are checked, the
    /// drawing settings and the navigation it serves.
    /// </summary>
    public class ToolBarParameterModel : ObservableObject
    {
        /// <summary>
        /// Starts at the zero NavigationEnum value; nothing here ties it to the
        /// NavigationParameterModel member, so the two are set separately.
        /// </summary>
        private NavigationEnum navigation;

        public NavigationEnum Navigation
        {
            get { return navigation; }
            set
            {
                navigation = value;
                RaisePropertyChanged("Navigation");
            }
        }

        /// <summary>
        /// Null until set. This is a reference: if the object is also held elsewhere, changes made
        /// through either holder show in both; assigning a new object raises this member's notice
        /// so a binding such as NavigationParameterModel.Cropping re-reads.
        /// </summary>
        private NavigationParameterModel navigationParameterModel;

        /// <summary>
        /// Options of the navigation the tool bar serves.
        /// </summary>
        public NavigationParameterModel NavigationParameterModel
        {
            get { return navigationParameterModel; }
            set
            {
                navigationParameterModel = value;
                RaisePropertyChanged("NavigationParameterModel");
            }
        }

        /// <summary>
        /// Stored as given with no wrap to 0..359: if a caller adds 90 four times from 0 the value
        /// is 360, not 0, and negatives such as -90 are kept as they are.
        /// </summary>
        private int angle;

        /// <summary>
        /// Rotation of the preview in degrees.
        /// </summary>
        public int Angle
        {
            get { return angle; }
            set
            {
                angle = value;
                RaisePropertyChanged("Angle");
            }
        }

        /// <summary>
        /// Starts false, so the switch does not stand on A3 until set.
        /// </summary>
        private bool isA3OrA4;

        /// <summary>
        /// Whether the A3/A4 switch stands on A3.
        /// </summary>
        public bool IsA3OrA4
        {
            get { return isA3OrA4; }
            set
            {
                isA3OrA4 = value;
                RaisePropertyChanged("IsA3OrA4");
            }
        }

        /// <summary>
        /// IsOpenLightCrt, IsOpenSubCamera and IsOpenPIP are separate on/off flags starting false;
        /// whether their buttons show lives in LightCtrlVisible, SubCameraVisibility and
        /// PIPBtnVisible, which this class does not tie to them.
        /// </summary>
        private bool isOpenLightCrt;

        public bool IsOpenLightCrt
        {
            get { return isOpenLightCrt; }
            set
            {
                isOpenLightCrt = value;
                RaisePropertyChanged("IsOpenLightCrt");
            }
        }

        private bool isOpenSubCamera;

        public bool IsOpenSubCamera
        {
            get { return isOpenSubCamera; }
            set
            {
                isOpenSubCamera = value;
                RaisePropertyChanged("IsOpenSubCamera");
            }
        }

        private bool isOpenPIP;

        public bool IsOpenPIP
        {
            get { return isOpenPIP; }
            set
            {
                isOpenPIP = value;
                RaisePropertyChanged("IsOpenPIP");
            }
        }

        /// <summary>
        /// Starts false; ManualCroppingVisibility decides whether its button shows, and the two are
        /// not linked here.
        /// </summary>
        private bool isManualCropping;

        public bool IsManualCropping
        {
            get { return isManualCropping; }
            set
            {
                isManualCropping = value;
                RaisePropertyChanged("IsManualCropping");
            }
        }

        /// <summary>
        /// The magnifier's on state is separate from its scale: turning it on sets none of the
        /// scale flags.
        /// </summary>
        private bool isOpenMagnifier;

        public bool IsOpenMagnifier
        {
            get { return isOpenMagnifier; }
            set
            {
                isOpenMagnifier = value;
                RaisePropertyChanged("IsOpenMagnifier");
            }
        }

        /// <summary>
        /// MaxMagnifierScale, MidMagnifierScale and MinMagnifierScale are three independent flags;
        /// setting one true clears nothing, so all three can be true, or all false, at once.
        /// </summary>
        private bool maxMagnifierScale;

        public bool MaxMagnifierScale
        {
            get { return maxMagnifierScale; }
            set
            {
                maxMagnifierScale = value;
                RaisePropertyChanged("MaxMagnifierScale");
            }
        }

        private bool midMagnifierScale;

        public bool MidMagnifierScale
        {
            get { return midMagnifierScale; }
            set
            {
                midMagnifierScale = value;
                RaisePropertyChanged("MidMagnifierScale");
            }
        }

        private bool minMagnifierScale;

        public bool MinMagnifierScale
        {
            get { return minMagnifierScale; }
            set
            {
                minMagnifierScale = value;
                RaisePropertyChanged("MinMagnifierScale");
            }
        }

        /// <summary>
        /// Grid lines on or off; the chosen layout stays in GridLinesLayout even while they are
        /// off.
        /// </summary>
        private bool isOpenGridLines;

        public bool IsOpenGridLines
        {
            get { return isOpenGridLines; }
            set
            {
                isOpenGridLines = value;
                RaisePropertyChanged("IsOpenGridLines");
            }
        }

        /// <summary>
        /// Starts at 0, the first place; no range check is made, so a value past the end of the
        /// layout list is stored as given.
        /// </summary>
        private int gridLinesLayout;

        /// <summary>
        /// The grid lines' layout: its place in ToolBarViewModel.GridLineLayouts.
        /// </summary>
        public int GridLinesLayout
        {
            get { return gridLinesLayout; }
            set
            {
                gridLinesLayout = value;
                RaisePropertyChanged("GridLinesLayout");
            }
        }

        /// <summary>
        /// IsCurTain and IsCheckedMask start false and are independent of each other.
        /// </summary>
        private bool isCurTain;

        public bool IsCurTain
        {
            get { return isCurTain; }
            set
            {
                isCurTain = value;
                RaisePropertyChanged("IsCurTain");
            }
        }

        private bool isCheckedMask;

        public bool IsCheckedMask
        {
            get { return isCheckedMask; }
            set
            {
                isCheckedMask = value;
                RaisePropertyChanged("IsCheckedMask");
            }
        }

        /// <summary>
        /// Starts false and is stored apart from IsFigTransChecked; setting one does not change the
        /// other.
        /// </summary>
        private bool isOpenMouseByFigTrans;

        public bool IsOpenMouseByFigTrans
        {
            get { return isOpenMouseByFigTrans; }
            set
            {
                isOpenMouseByFigTrans = value;
                RaisePropertyChanged("IsOpenMouseByFigTrans");
            }
        }

        /// <summary>
        /// Whether split view is on; the split style in LSVisualPreviewStyle is kept while it is
        /// off.
        /// </summary>
        private bool isVisualSplitChecked;

        public bool IsVisualSplitChecked
        {
            get { return isVisualSplitChecked; }
            set
            {
                isVisualSplitChecked = value;
                RaisePropertyChanged("IsVisualSplitChecked");
            }
        }

        /// <summary>
        /// Starts at the zero VisualPreviewEnum value.
        /// </summary>
        private VisualPreviewEnum lSVisualPreviewStyle;

        /// <summary>
        /// Split style of the visualizer.
        /// </summary>
        public VisualPreviewEnum LSVisualPreviewStyle
        {
            get { return lSVisualPreviewStyle; }
            set
            {
                lSVisualPreviewStyle = value;
                RaisePropertyChanged("LSVisualPreviewStyle");
            }
        }

        /// <summary>
        /// Starts false, so canvas selection is off until set.
        /// </summary>
        private bool isCanvasSelectEnable;

        public bool IsCanvasSelectEnable
        {
            get { return isCanvasSelectEnable; }
            set
            {
                isCanvasSelectEnable = value;
                RaisePropertyChanged("IsCanvasSelectEnable");
            }
        }

        /// <summary>
        /// The tool checks from IsMoveChecked to IsRectRecogChecked are plain flags; checking one
        /// here leaves the others as they were, so if only one tool may be on, the caller that
        /// checks a tool must clear the rest.
        /// </summary>
        private bool isMoveChecked;

        public bool IsMoveChecked
        {
            get { return isMoveChecked; }
            set
            {
                isMoveChecked = value;
                RaisePropertyChanged("IsMoveChecked");
            }
        }

        /// <summary>
        /// Starts false like the other tool checks; PenState holds pen detail apart from this flag.
        /// </summary>
        private bool isPenChecked;

        public bool IsPenChecked
        {
            get { return isPenChecked; }
            set
            {
                isPenChecked = value;
                RaisePropertyChanged("IsPenChecked");
            }
        }

        private bool isShapeChecked;

        public bool IsShapeChecked
        {
            get { return isShapeChecked; }
            set
            {
                isShapeChecked = value;
                RaisePropertyChanged("IsShapeChecked");
            }
        }

        /// <summary>
        /// Starts false; the eraser width sits in LastSettingEraserSize.
        /// </summary>
        private bool isEraserChecked;

        public bool IsEraserChecked
        {
            get { return isEraserChecked; }
            set
            {
                isEraserChecked = value;
                RaisePropertyChanged("IsEraserChecked");
            }
        }

        /// <summary>
        /// Starts false; the text settings it goes with are CurFontSize, CurFontFamily and the
        /// three style flags.
        /// </summary>
        private bool isInputChecked;

        public bool IsInputChecked
        {
            get { return isInputChecked; }
            set
            {
                isInputChecked = value;
                RaisePropertyChanged("IsInputChecked");
            }
        }

        private bool isFigTransChecked;

        public bool IsFigTransChecked
        {
            get { return isFigTransChecked; }
            set
            {
                isFigTransChecked = value;
                RaisePropertyChanged("IsFigTransChecked");
            }
        }

        private bool isRectRecogChecked;

        public bool IsRectRecogChecked
        {
            get { return isRectRecogChecked; }
            set
            {
                isRectRecogChecked = value;
                RaisePropertyChanged("IsRectRecogChecked");
            }
        }

        /// <summary>
        /// Unlike most show members here this is a bool, not a Visibility, so a binding needs a
        /// converter to drive a control's visibility from it.
        /// </summary>
        private bool isShowRegScanBtn;

        public bool IsShowRegScanBtn
        {
            get { return isShowRegScanBtn; }
            set
            {
                isShowRegScanBtn = value;
                RaisePropertyChanged("IsShowRegScanBtn");
            }
        }

        /// <summary>
        /// DrawType, PenState and LSShapeType start at their enums' zero values and are set
        /// independently of the tool check flags.
        /// </summary>
        private DrawTypeEnum drawType;

        public DrawTypeEnum DrawType
        {
            get { return drawType; }
            set
            {
                drawType = value;
                RaisePropertyChanged("DrawType");
            }
        }

        private PenStateEnum penState;

        public PenStateEnum PenState
        {
            get { return penState; }
            set
            {
                penState = value;
                RaisePropertyChanged("PenState");
            }
        }

        private VPShapeTypeEnum lSShapeType;

        public VPShapeTypeEnum LSShapeType
        {
            get { return lSShapeType; }
            set
            {
                lSShapeType = value;
                RaisePropertyChanged("LSShapeType");
            }
        }

        /// <summary>
        /// Null until set; no format check is made here, so the text is stored as given and only
        /// read as a colour by whatever parses it.
        /// </summary>
        private string thickColor;

        /// <summary>
        /// Line colour as text ColorConverter reads, such as #FF0000.
        /// </summary>
        public string ThickColor
        {
            get { return thickColor; }
            set
            {
                thickColor = value;
                RaisePropertyChanged("ThickColor");
            }
        }

        /// <summary>
        /// Starts at 0; no bounds are applied, so 0 or a negative width is stored as given.
        /// </summary>
        private double thicknessValue;

        /// <summary>
        /// Line width.
        /// </summary>
        public double ThicknessValue
        {
            get { return thicknessValue; }
            set
            {
                thicknessValue = value;
                RaisePropertyChanged("ThicknessValue");
            }
        }

        /// <summary>
        /// A field of its own, apart from ThicknessValue, so the two sizes are stored separately;
        /// starts at 0.
        /// </summary>
        private double lastSettingEraserSize;

        public double LastSettingEraserSize
        {
            get { return lastSettingEraserSize; }
            set
            {
                lastSettingEraserSize = value;
                RaisePropertyChanged("LastSettingEraserSize");
            }
        }

        /// <summary>
        /// FontSizeModel's SizeValue has a private setter and is fixed at construction, so a new
        /// size means a new object, such as new FontSizeModel(24), which raises CurFontSize; null
        /// until set.
        /// </summary>
        private FontSizeModel curFontSize;

        public FontSizeModel CurFontSize
        {
            get { return curFontSize; }
            set
            {
                curFontSize = value;
                RaisePropertyChanged("CurFontSize");
            }
        }

        /// <summary>
        /// Null until set, like CurFontSize.
        /// </summary>
        private FontFamily curFontFamily;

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
        /// IsFontBold, IsFontItalics and IsFontUnderLine are independent and may all be on
        /// together; each starts false.
        /// </summary>
        private bool isFontBold;

        public bool IsFontBold
        {
            get { return isFontBold; }
            set
            {
                isFontBold = value;
                RaisePropertyChanged("IsFontBold");
            }
        }

        private bool isFontItalics;

        public bool IsFontItalics
        {
            get { return isFontItalics; }
            set
            {
                isFontItalics = value;
                RaisePropertyChanged("IsFontItalics");
            }
        }

        private bool isFontUnderLine;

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
        /// DisappearTimeModel raises no change notice, so changing TimeValue on the held object
        /// updates no binding; assign a new object, such as one with TimeValue 5, to raise
        /// CurDisappearinTime. Null until set.
        /// </summary>
        private DisappearTimeModel curDisappearinTime;

        public DisappearTimeModel CurDisappearinTime
        {
            get { return curDisappearinTime; }
            set
            {
                curDisappearinTime = value;
                RaisePropertyChanged("CurDisappearinTime");
            }
        }

        /// <summary>
        /// Assigning raises Watermark; changes inside the watermark object reach bindings only
        /// through that type's own notices.
        /// </summary>
        private OCRWatermarkParameterModel watermark;

        /// <summary>
        /// Watermark of the captures; null until set.
        /// </summary>
        public OCRWatermarkParameterModel Watermark
        {
            get { return watermark; }
            set
            {
                watermark = value;
                RaisePropertyChanged("Watermark");
            }
        }

        /// <summary>
        /// This and every Visibility member below start as Visible, the enum's zero value, so each
        /// control shows until a caller sets Collapsed or Hidden; this one is set apart from
        /// whether Watermark is null.
        /// </summary>
        private Visibility watermarkVisibility;

        public Visibility WatermarkVisibility
        {
            get { return watermarkVisibility; }
            set
            {
                watermarkVisibility = value;
                RaisePropertyChanged("WatermarkVisibility");
            }
        }

        private Visibility subCameraVisibility;

        public Visibility SubCameraVisibility
        {
            get { return subCameraVisibility; }
            set
            {
                subCameraVisibility = value;
                RaisePropertyChanged("SubCameraVisibility");
            }
        }

        private Visibility manualCroppingVisibility;

        public Visibility ManualCroppingVisibility
        {
            get { return manualCroppingVisibility; }
            set
            {
                manualCroppingVisibility = value;
                RaisePropertyChanged("ManualCroppingVisibility");
            }
        }

        /// <summary>
        /// Separate from ManualCroppingVisibility, so the book and general manual cropping buttons
        /// can be shown or hidden apart.
        /// </summary>
        private Visibility bookManualCropingVisibility;

        public Visibility BookManualCropingVisibility
        {
            get { return bookManualCropingVisibility; }
            set
            {
                bookManualCropingVisibility = value;
                RaisePropertyChanged("BookManualCropingVisibility");
            }
        }

        /// <summary>
        /// Shows or hides the A3/A4 switch; its position is in IsA3OrA4.
        /// </summary>
        private Visibility changA3A4Visibility;

        public Visibility ChangA3A4Visibility
        {
            get { return changA3A4Visibility; }
            set
            {
                changA3A4Visibility = value;
                RaisePropertyChanged("ChangA3A4Visibility");
            }
        }

        private Visibility pIPBtnVisible;

        public Visibility PIPBtnVisible
        {
            get { return pIPBtnVisible; }
            set
            {
                pIPBtnVisible = value;
                RaisePropertyChanged("PIPBtnVisible");
            }
        }

        /// <summary>
        /// Shows the light control; its on state is IsOpenLightCrt.
        /// </summary>
        private Visibility lightCtrlVisible;

        public Visibility LightCtrlVisible
        {
            get { return lightCtrlVisible; }
            set
            {
                lightCtrlVisible = value;
                RaisePropertyChanged("LightCtrlVisible");
            }
        }

        /// <summary>
        /// Shows the split control; split state and style live in IsVisualSplitChecked and
        /// LSVisualPreviewStyle.
        /// </summary>
        private Visibility splitGirdVisible;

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
        /// Shows the FigTrans button; IsFigTransChecked and IsOpenMouseByFigTrans are unaffected by
        /// it.
        /// </summary>
        private Visibility figTransVisible;

        public Visibility FigTransVisible
        {
            get { return figTransVisible; }
            set
            {
                figTransVisible = value;
                RaisePropertyChanged("FigTransVisible");
            }
        }

        /// <summary>
        /// Shows the mosaic button; no mosaic state is stored in this class.
        /// </summary>
        private Visibility addMosaicVisibility;

        public Visibility AddMosaicVisibility
        {
            get { return addMosaicVisibility; }
            set
            {
                addMosaicVisibility = value;
                RaisePropertyChanged("AddMosaicVisibility");
            }
        }

        /// <summary>
        /// Shows the full window button; full window state itself is not stored here.
        /// </summary>
        private Visibility fullWindowVisibility;

        public Visibility FullWindowVisibility
        {
            get { return fullWindowVisibility; }
            set
            {
                fullWindowVisibility = value;
                RaisePropertyChanged("FullWindowVisibility");
            }
        }

        /// <summary>
        /// LeftRotateVisibility and RightRotateVisibility are set apart, so one rotate button can
        /// show while the other is hidden; neither changes Angle.
        /// </summary>
        private Visibility leftRotateVisibility;

        public Visibility LeftRotateVisibility
        {
            get { return leftRotateVisibility; }
            set
            {
                leftRotateVisibility = value;
                RaisePropertyChanged("LeftRotateVisibility");
            }
        }

        private Visibility rightRotateVisibility;

        public Visibility RightRotateVisibility
        {
            get { return rightRotateVisibility; }
            set
            {
                rightRotateVisibility = value;
                RaisePropertyChanged("RightRotateVisibility");
            }
        }

        /// <summary>
        /// Zoom in and zoom out have their own Visibility members and may be shown or hidden apart.
        /// </summary>
        private Visibility zoomInVisibility;

        public Visibility ZoomInVisibility
        {
            get { return zoomInVisibility; }
            set
            {
                zoomInVisibility = value;
                RaisePropertyChanged("ZoomInVisibility");
            }
        }

        private Visibility zoomOutVisibility;

        public Visibility ZoomOutVisibility
        {
            get { return zoomOutVisibility; }
            set
            {
                zoomOutVisibility = value;
                RaisePropertyChanged("ZoomOutVisibility");
            }
        }

        /// <summary>
        /// FreezeVideoVisibility and UnFreezeVideoVisibility are not kept opposite here; since both
        /// start Visible, both buttons show until a caller hides one.
        /// </summary>
        private Visibility freezeVideoVisibility;

        public Visibility FreezeVideoVisibility
        {
            get { return freezeVideoVisibility; }
            set
            {
                freezeVideoVisibility = value;
                RaisePropertyChanged("FreezeVideoVisibility");
            }
        }

        private Visibility unFreezeVideoVisibility;

        public Visibility UnFreezeVideoVisibility
        {
            get { return unFreezeVideoVisibility; }
            set
            {
                unFreezeVideoVisibility = value;
                RaisePropertyChanged("UnFreezeVideoVisibility");
            }
        }

        /// <summary>
        /// Shows the magnifier button; IsOpenMagnifier and the scale flags are unaffected.
        /// </summary>
        private Visibility magnifierVisibility;

        public Visibility MagnifierVisibility
        {
            get { return magnifierVisibility; }
            set
            {
                magnifierVisibility = value;
                RaisePropertyChanged("MagnifierVisibility");
            }
        }

        /// <summary>
        /// Rectangle, straight line and arrow each have their own Visibility, so the shape buttons
        /// can be offered one by one whatever LSShapeType holds.
        /// </summary>
        private Visibility rectangleVisibility;

        public Visibility RectangleVisibility
        {
            get { return rectangleVisibility; }
            set
            {
                rectangleVisibility = value;
                RaisePropertyChanged("RectangleVisibility");
            }
        }

        private Visibility straightLineVisibility;

        public Visibility StraightLineVisibility
        {
            get { return straightLineVisibility; }
            set
            {
                straightLineVisibility = value;
                RaisePropertyChanged("StraightLineVisibility");
            }
        }

        private Visibility arrowVisibility;

        public Visibility ArrowVisibility
        {
            get { return arrowVisibility; }
            set
            {
                arrowVisibility = value;
                RaisePropertyChanged("ArrowVisibility");
            }
        }

        /// <summary>
        /// PencilVisibility, InputTextVisibility and EraserVisibility each show one tool button and
        /// are unlinked to IsPenChecked, IsInputChecked and IsEraserChecked.
        /// </summary>
        private Visibility pencilVisibility;

        public Visibility PencilVisibility
        {
            get { return pencilVisibility; }
            set
            {
                pencilVisibility = value;
                RaisePropertyChanged("PencilVisibility");
            }
        }

        private Visibility inputTextVisibility;

        public Visibility InputTextVisibility
        {
            get { return inputTextVisibility; }
            set
            {
                inputTextVisibility = value;
                RaisePropertyChanged("InputTextVisibility");
            }
        }

        private Visibility eraserVisibility;

        public Visibility EraserVisibility
        {
            get { return eraserVisibility; }
            set
            {
                eraserVisibility = value;
                RaisePropertyChanged("EraserVisibility");
            }
        }

        /// <summary>
        /// Shows the back button; like every Visibility member it starts Visible.
        /// </summary>
        private Visibility backVisibility;

        public Visibility BackVisibility
        {
            get { return backVisibility; }
            set
            {
                backVisibility = value;
                RaisePropertyChanged("BackVisibility");
            }
        }
    }
}
