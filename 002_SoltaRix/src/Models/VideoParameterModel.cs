/*
 * Holds what a navigation's preview draws over the camera picture, as properties that each store
 * the new value and then raise a change notice under the property's name, so bound views follow
 * every assignment, even one that leaves the value unchanged. Frames are kept as separate X and Y
 * coordinates in preview units. CalculationAllBorderSize rescales them all after a resize, reading
 * the previous size from OldPreviewWidth/OldPreviewHeight and the new one from
 * PreviewWidth/PreviewHeight. The Initilization methods place default frames from the current
 * preview size, so that size should be set before they run. HiddenAll collapses four of the frames
 * in one call.
 */
using LanleVel.MVVM.Framework;
using SoltaRix.Enums;
using SoltaRix.Helpers;
using SoltaRix.Models.VideoManager;
using SoltaRix.ViewModels.VideoManager;
using System.Collections.Generic;
using System.Windows;

namespace SoltaRix.Models
{
    /// <summary>
    /// What the preview of a navigation shows over the camera picture: its size, the frames the
    /// user can drag (manual crop, magazine, barcode, URL area, book centre line) in preview
    /// coordinates, a picture shown instead of the camera and the switches of the preview.
    /// </summary>
    public class VideoParameterModel : ObservableObject
    {
        /// <summary>
        /// Starts at 0. While the width or height is not positive, CalculationAllBorderSize leaves
        /// every frame where it is, and InitilizationBarcodeRect may replace both with the saved
        /// setting size.
        /// </summary>
        private double previewWidth;

        /// <summary>
        /// Size of the preview area.
        /// </summary>
        public double PreviewWidth
        {
            get { return previewWidth; }
            set
            {
                previewWidth = value;
                RaisePropertyChanged("PreviewWidth");
            }
        }

        private double previewHeight;

        public double PreviewHeight
        {
            get { return previewHeight; }
            set
            {
                previewHeight = value;
                RaisePropertyChanged("PreviewHeight");
            }
        }

        /// <summary>
        /// Divisor of the X ratio in CalculationAllBorderSize. If it still holds the current width
        /// when that method runs, the ratio is 1 and no X coordinate moves.
        /// </summary>
        private double oldPreviewWidth;

        /// <summary>
        /// Size of the preview area before its last change.
        /// </summary>
        public double OldPreviewWidth
        {
            get { return oldPreviewWidth; }
            set
            {
                oldPreviewWidth = value;
                RaisePropertyChanged("OldPreviewWidth");
            }
        }

        private double oldPreviewHeight;

        public double OldPreviewHeight
        {
            get { return oldPreviewHeight; }
            set
            {
                oldPreviewHeight = value;
                RaisePropertyChanged("OldPreviewHeight");
            }
        }

        /// <summary>
        /// InitilizationBarcodeRect copies this pair into PreviewWidth/PreviewHeight when the
        /// preview width is not yet positive and both saved sizes are positive.
        /// </summary>
        private double lastSettingWidth;

        /// <summary>
        /// Preview size the saved frames were drawn on.
        /// </summary>
        public double LastSettingWidth
        {
            get { return lastSettingWidth; }
            set
            {
                lastSettingWidth = value;
                RaisePropertyChanged("LastSettingWidth");
            }
        }

        private double lastSettingHeight;

        public double LastSettingHeight
        {
            get { return lastSettingHeight; }
            set
            {
                lastSettingHeight = value;
                RaisePropertyChanged("LastSettingHeight");
            }
        }

        /// <summary>
        /// Filled by InitilizationSubCamera from the preview size. It holds a copy, so it does not
        /// follow later changes of PreviewWidth/PreviewHeight until that method runs again.
        /// </summary>
        private double subCamaraRotateWidth;

        /// <summary>
        /// Preview size as the sub camera sees it (turned with the picture).
        /// </summary>
        public double SubCamaraRotateWidth
        {
            get { return subCamaraRotateWidth; }
            set
            {
                subCamaraRotateWidth = value;
                RaisePropertyChanged("SubCamaraRotateWidth");
            }
        }

        private double subCamaraRotateHeight;

        public double SubCamaraRotateHeight
        {
            get { return subCamaraRotateHeight; }
            set
            {
                subCamaraRotateHeight = value;
                RaisePropertyChanged("SubCamaraRotateHeight");
            }
        }

        private bool isDeviceScale;

        /// <summary>
        /// Whether the camera zooms itself rather than the preview.
        /// </summary>
        public bool IsDeviceScale
        {
            get { return isDeviceScale; }
            set
            {
                isDeviceScale = value;
                RaisePropertyChanged("IsDeviceScale");
            }
        }

        /// <summary>
        /// Starts Collapsed, like the barcode, URL and book frames.
        /// </summary>
        private Visibility manualFreeVisibility = Visibility.Collapsed;

        /// <summary>
        /// Free (manual) crop frame.
        /// </summary>
        public Visibility ManualFreeVisibility
        {
            get { return manualFreeVisibility; }
            set
            {
                manualFreeVisibility = value;
                RaisePropertyChanged("ManualFreeVisibility");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value, which for Visibility is
        /// Visible, unlike the other frames, which start Collapsed.
        /// </summary>
        private Visibility magazineManualCropingVisibility;

        /// <summary>
        /// Manual crop frame of magazines.
        /// </summary>
        public Visibility MagazineManualCropingVisibility
        {
            get { return magazineManualCropingVisibility; }
            set
            {
                magazineManualCropingVisibility = value;
                RaisePropertyChanged("MagazineManualCropingVisibility");
            }
        }

        /// <summary>
        /// Each of the four corners has its own X and Y, so the frame can be any quadrilateral.
        /// CalculationAllBorderSize scales every X by the width ratio and every Y by the height
        /// ratio. InitilizationMagazineCroppingRectSize sets all eight to an axis-aligned
        /// rectangle.
        /// </summary>
        private double croppingLeftTopPointX;

        /// <summary>
        /// Corners of the manual crop frame.
        /// </summary>
        public double CroppingLeftTopPointX
        {
            get { return croppingLeftTopPointX; }
            set
            {
                croppingLeftTopPointX = value;
                RaisePropertyChanged("CroppingLeftTopPointX");
            }
        }

        private double croppingLeftTopPointY;

        public double CroppingLeftTopPointY
        {
            get { return croppingLeftTopPointY; }
            set
            {
                croppingLeftTopPointY = value;
                RaisePropertyChanged("CroppingLeftTopPointY");
            }
        }

        private double croppingRightTopPointX;

        public double CroppingRightTopPointX
        {
            get { return croppingRightTopPointX; }
            set
            {
                croppingRightTopPointX = value;
                RaisePropertyChanged("CroppingRightTopPointX");
            }
        }

        private double croppingRightTopPointY;

        public double CroppingRightTopPointY
        {
            get { return croppingRightTopPointY; }
            set
            {
                croppingRightTopPointY = value;
                RaisePropertyChanged("CroppingRightTopPointY");
            }
        }

        private double croppingRightBottomPointX;

        public double CroppingRightBottomPointX
        {
            get { return croppingRightBottomPointX; }
            set
            {
                croppingRightBottomPointX = value;
                RaisePropertyChanged("CroppingRightBottomPointX");
            }
        }

        private double croppingRightBottomPointY;

        public double CroppingRightBottomPointY
        {
            get { return croppingRightBottomPointY; }
            set
            {
                croppingRightBottomPointY = value;
                RaisePropertyChanged("CroppingRightBottomPointY");
            }
        }

        private double croppingLeftBottomPointX;

        public double CroppingLeftBottomPointX
        {
            get { return croppingLeftBottomPointX; }
            set
            {
                croppingLeftBottomPointX = value;
                RaisePropertyChanged("CroppingLeftBottomPointX");
            }
        }

        private double croppingLeftBottomPointY;

        public double CroppingLeftBottomPointY
        {
            get { return croppingLeftBottomPointY; }
            set
            {
                croppingLeftBottomPointY = value;
                RaisePropertyChanged("CroppingLeftBottomPointY");
            }
        }

        /// <summary>
        /// Starts Collapsed, and HiddenAll collapses it again.
        /// </summary>
        private Visibility barcodeCroppingVisibility = Visibility.Collapsed;

        /// <summary>
        /// Frame of a single barcode.
        /// </summary>
        public Visibility BarcodeCroppingVisibility
        {
            get { return barcodeCroppingVisibility; }
            set
            {
                barcodeCroppingVisibility = value;
                RaisePropertyChanged("BarcodeCroppingVisibility");
            }
        }

        /// <summary>
        /// InitilizationBarcodeRect treats all eight barcode coordinates being exactly 0 as "no
        /// saved frame". A frame whose corners all sit at the origin is therefore replaced by the
        /// default box.
        /// </summary>
        private double barcodeLeftTopPointX;

        public double BarcodeLeftTopPointX
        {
            get { return barcodeLeftTopPointX; }
            set
            {
                barcodeLeftTopPointX = value;
                RaisePropertyChanged("BarcodeLeftTopPointX");
            }
        }

        private double barcodeLeftTopPointY;

        public double BarcodeLeftTopPointY
        {
            get { return barcodeLeftTopPointY; }
            set
            {
                barcodeLeftTopPointY = value;
                RaisePropertyChanged("BarcodeLeftTopPointY");
            }
        }

        private double barcodeRightTopPointX;

        public double BarcodeRightTopPointX
        {
            get { return barcodeRightTopPointX; }
            set
            {
                barcodeRightTopPointX = value;
                RaisePropertyChanged("BarcodeRightTopPointX");
            }
        }

        private double barcodeRightTopPointY;

        public double BarcodeRightTopPointY
        {
            get { return barcodeRightTopPointY; }
            set
            {
                barcodeRightTopPointY = value;
                RaisePropertyChanged("BarcodeRightTopPointY");
            }
        }

        private double barcodeRightBottomPointX;

        public double BarcodeRightBottomPointX
        {
            get { return barcodeRightBottomPointX; }
            set
            {
                barcodeRightBottomPointX = value;
                RaisePropertyChanged("BarcodeRightBottomPointX");
            }
        }

        private double barcodeRightBottomPointY;

        public double BarcodeRightBottomPointY
        {
            get { return barcodeRightBottomPointY; }
            set
            {
                barcodeRightBottomPointY = value;
                RaisePropertyChanged("BarcodeRightBottomPointY");
            }
        }

        private double barcodeLeftBottomPointX;

        public double BarcodeLeftBottomPointX
        {
            get { return barcodeLeftBottomPointX; }
            set
            {
                barcodeLeftBottomPointX = value;
                RaisePropertyChanged("BarcodeLeftBottomPointX");
            }
        }

        private double barcodeLeftBottomPointY;

        public double BarcodeLeftBottomPointY
        {
            get { return barcodeLeftBottomPointY; }
            set
            {
                barcodeLeftBottomPointY = value;
                RaisePropertyChanged("BarcodeLeftBottomPointY");
            }
        }

        /// <summary>
        /// Starts Collapsed, and HiddenAll collapses it again.
        /// </summary>
        private Visibility uRLRectVisibility = Visibility.Collapsed;

        /// <summary>
        /// Area read for a URL.
        /// </summary>
        public Visibility URLRectVisibility
        {
            get { return uRLRectVisibility; }
            set
            {
                uRLRectVisibility = value;
                RaisePropertyChanged("URLRectVisibility");
            }
        }

        /// <summary>
        /// The URL area keeps only the left-top and right-bottom corners, so it stays an
        /// axis-aligned rectangle; the other two corners follow from these.
        /// </summary>
        private double croppingUrlAccessLeftTopPointX;

        public double CroppingUrlAccessLeftTopPointX
        {
            get { return croppingUrlAccessLeftTopPointX; }
            set
            {
                croppingUrlAccessLeftTopPointX = value;
                RaisePropertyChanged("CroppingUrlAccessLeftTopPointX");
            }
        }

        private double croppingUrlAccessLeftTopPointY;

        public double CroppingUrlAccessLeftTopPointY
        {
            get { return croppingUrlAccessLeftTopPointY; }
            set
            {
                croppingUrlAccessLeftTopPointY = value;
                RaisePropertyChanged("CroppingUrlAccessLeftTopPointY");
            }
        }

        private double croppingUrlAccessRightBottomPointX;

        public double CroppingUrlAccessRightBottomPointX
        {
            get { return croppingUrlAccessRightBottomPointX; }
            set
            {
                croppingUrlAccessRightBottomPointX = value;
                RaisePropertyChanged("CroppingUrlAccessRightBottomPointX");
            }
        }

        private double croppingUrlAccessRightBottomPointY;

        public double CroppingUrlAccessRightBottomPointY
        {
            get { return croppingUrlAccessRightBottomPointY; }
            set
            {
                croppingUrlAccessRightBottomPointY = value;
                RaisePropertyChanged("CroppingUrlAccessRightBottomPointY");
            }
        }

        /// <summary>
        /// HiddenAll does not touch this line or the A3/A4 mark, so they keep their visibility when
        /// the crop frames are hidden.
        /// </summary>
        private Visibility bookVerticalVisibility = Visibility.Collapsed;

        /// <summary>
        /// Centre line between the pages of a book.
        /// </summary>
        public Visibility BookVerticalVisibility
        {
            get { return bookVerticalVisibility; }
            set
            {
                bookVerticalVisibility = value;
                RaisePropertyChanged("BookVerticalVisibility");
            }
        }

        /// <summary>
        /// Only an X is kept, so CalculationAllBorderSize moves it with the width ratio alone.
        /// InitilizationBookCroppingRectSize overwrites it with half the preview width, replacing
        /// any saved position.
        /// </summary>
        private double bookVerticalX;

        /// <summary>
        /// Place of the centre line.
        /// </summary>
        public double BookVerticalX
        {
            get { return bookVerticalX; }
            set
            {
                bookVerticalX = value;
                RaisePropertyChanged("BookVerticalX");
            }
        }

        private Visibility a3A4ImageVisible = Visibility.Collapsed;

        /// <summary>
        /// A3/A4 mark of double cameras.
        /// </summary>
        public Visibility A3A4ImageVisible
        {
            get { return a3A4ImageVisible; }
            set
            {
                a3A4ImageVisible = value;
                RaisePropertyChanged("A3A4ImageVisible");
            }
        }

        /// <summary>
        /// Starts as an empty list rather than null, so readers can enumerate it before any
        /// rectangles are stored. The setter notifies only when the whole list is replaced; adding
        /// items to a List&lt;T&gt; raises no change notice.
        /// </summary>
        private List<MRectR> beforeListRect = new List<MRectR>();

        /// <summary>
        /// Crop rectangles found before the AI capture.
        /// </summary>
        public List<MRectR> BeforeListRect
        {
            get { return beforeListRect; }
            set
            {
                beforeListRect = value;
                RaisePropertyChanged("BeforeListRect");
            }
        }

        private string imagePath;

        /// <summary>
        /// Picture shown instead of the camera.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                RaisePropertyChanged("ImagePath");
            }
        }

        /// <summary>
        /// Goes together with ImagePath. The flag says a picture is shown, and ImagePath says
        /// which.
        /// </summary>
        private bool isImageModel;

        /// <summary>
        /// Whether a picture is shown instead of the camera.
        /// </summary>
        public bool IsImageModel
        {
            get { return isImageModel; }
            set
            {
                isImageModel = value;
                RaisePropertyChanged("IsImageModel");
            }
        }

        private bool isAddImageTipVisible;

        /// <summary>
        /// Tip to add a picture.
        /// </summary>
        public bool IsAddImageTipVisible
        {
            get { return isAddImageTipVisible; }
            set
            {
                isAddImageTipVisible = value;
                RaisePropertyChanged("IsAddImageTipVisible");
            }
        }

        private bool isMainHiTestVisible;

        /// <summary>
        /// Whether the preview takes the mouse.
        /// </summary>
        public bool IsMainHiTestVisible
        {
            get { return isMainHiTestVisible; }
            set
            {
                isMainHiTestVisible = value;
                RaisePropertyChanged("IsMainHiTestVisible");
            }
        }

        private bool isFigTrans;

        /// <summary>
        /// Whether pointing translation runs.
        /// </summary>
        public bool IsFigTrans
        {
            get { return isFigTrans; }
            set
            {
                isFigTrans = value;
                RaisePropertyChanged("IsFigTrans");
            }
        }

        private SelectWordEnum selectWordType;

        /// <summary>
        /// How the pointed word is taken.
        /// </summary>
        public SelectWordEnum SelectWordType
        {
            get { return selectWordType; }
            set
            {
                selectWordType = value;
                RaisePropertyChanged("SelectWordType");
            }
        }

        private bool isPlayAudio;

        /// <summary>
        /// Whether translations are read aloud.
        /// </summary>
        public bool IsPlayAudio
        {
            get { return isPlayAudio; }
            set
            {
                isPlayAudio = value;
                RaisePropertyChanged("IsPlayAudio");
            }
        }

        private bool isOpenRegScan;

        /// <summary>
        /// Whether the area scan is offered.
        /// </summary>
        public bool IsOpenRegScan
        {
            get { return isOpenRegScan; }
            set
            {
                isOpenRegScan = value;
                RaisePropertyChanged("IsOpenRegScan");
            }
        }

        /// <summary>
        /// Hides every crop frame; the caller shows the one it needs.
        /// </summary>
        public void HiddenAll()
        {
            // Collapses only the manual free, magazine, barcode and URL frames. The corner
            // coordinates stay as they are, so showing a frame again puts it back in its last
            // place.
            ManualFreeVisibility = Visibility.Collapsed;
            MagazineManualCropingVisibility = Visibility.Collapsed;
            BarcodeCroppingVisibility = Visibility.Collapsed;
            URLRectVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Moves every frame with the preview from its old size (OldPreviewWidth, OldPreviewHeight)
        /// to its new one (PreviewWidth, PreviewHeight), so a frame keeps its place on the picture.
        /// </summary>
        public void CalculationAllBorderSize()
        {
            // Returns before dividing unless all four sizes are positive. A zero old width would
            // otherwise give an infinite ratio, and a zero new width would collapse every X to 0.
            if (OldPreviewWidth <= 0 || OldPreviewHeight <= 0 || PreviewWidth <= 0 || PreviewHeight <= 0)
                return;
            // Example: a preview going from 800x600 to 1200x900 gives x = 1.5 and y = 1.5, so a
            // corner at (200,150) moves to (300,225). The two ratios are independent, so a change
            // of aspect stretches the frames. The method does not copy the new size into
            // OldPreviewWidth/OldPreviewHeight, so the caller must do that before the next resize;
            // running it again with the same sizes would scale every frame a second time.
            double x = PreviewWidth / OldPreviewWidth;
            double y = PreviewHeight / OldPreviewHeight;

            // Each compound assignment goes through a setter, so every coordinate raises its own
            // change notice while the frames are being moved.
            CroppingLeftTopPointX *= x;
            CroppingLeftTopPointY *= y;
            CroppingRightTopPointX *= x;
            CroppingRightTopPointY *= y;
            CroppingRightBottomPointX *= x;
            CroppingRightBottomPointY *= y;
            CroppingLeftBottomPointX *= x;
            CroppingLeftBottomPointY *= y;

            BarcodeLeftTopPointX *= x;
            BarcodeLeftTopPointY *= y;
            BarcodeRightTopPointX *= x;
            BarcodeRightTopPointY *= y;
            BarcodeRightBottomPointX *= x;
            BarcodeRightBottomPointY *= y;
            BarcodeLeftBottomPointX *= x;
            BarcodeLeftBottomPointY *= y;

            CroppingUrlAccessLeftTopPointX *= x;
            CroppingUrlAccessLeftTopPointY *= y;
            CroppingUrlAccessRightBottomPointX *= x;
            CroppingUrlAccessRightBottomPointY *= y;

            // Only the book line's X is scaled here, because the line has no stored Y.
            BookVerticalX *= x;
        }

        /// <summary>
        /// Turns the preview size the sub camera sees with the picture: at 90 and 270 degrees its
        /// width is the preview's height.
        /// </summary>
        /// <param name="videoManager">Devices of the navigation.</param>
        /// <param name="angle">Rotation of the picture in degrees.</param>
        public void InitilizationSubCamera(VideoManagerViewModel videoManager, int angle)
        {
            // The remainder is 0 for 0, 180, -180, 360 and so on, which keep the preview's width
            // and height. Every other angle, including 90, -90 and 45, swaps them. Example: an
            // 800x600 preview at 90 degrees gives 600x800.
            if (angle % 180 == 0)
            {
                SubCamaraRotateWidth = PreviewWidth;
                SubCamaraRotateHeight = PreviewHeight;
            }
            else
            {
                SubCamaraRotateWidth = PreviewHeight;
                SubCamaraRotateHeight = PreviewWidth;
            }
        }

        /// <summary>
        /// Takes the barcode frame read from the settings: its corners were drawn on a preview of
        /// LastSettingWidth x LastSettingHeight, so that size becomes the preview size the next
        /// resize moves the frame from. With no saved frame, the middle half of that preview is
        /// used.
        /// </summary>
        public void InitilizationBarcodeRect()
        {
            // Only the width is tested, and the height is overwritten with it. Example: with a
            // preview of 0x0 and a saved size of 640x480, the preview becomes 640x480, and the
            // saved corners then belong to that size for the next CalculationAllBorderSize.
            if (PreviewWidth <= 0 && LastSettingWidth > 0 && LastSettingHeight > 0)
            {
                PreviewWidth = LastSettingWidth;
                PreviewHeight = LastSettingHeight;
            }
            // Exact comparisons with 0. Any corner off the origin keeps the saved frame unchanged.
            bool isEmpty = BarcodeLeftTopPointX == 0 && BarcodeLeftTopPointY == 0 && BarcodeRightTopPointX == 0
                && BarcodeRightTopPointY == 0 && BarcodeRightBottomPointX == 0 && BarcodeRightBottomPointY == 0
                && BarcodeLeftBottomPointX == 0 && BarcodeLeftBottomPointY == 0;
            if (!isEmpty)
                return;
            // Builds the middle half of the preview. Example: for 640x480 this gives left 160, top
            // 120, right 480 and bottom 360, a 320x240 box. If the width is still 0 here, every
            // corner stays at 0.
            double left = PreviewWidth / 4;
            double top = PreviewHeight / 4;
            double right = PreviewWidth * 3 / 4;
            double bottom = PreviewHeight * 3 / 4;
            BarcodeLeftTopPointX = left;
            BarcodeLeftTopPointY = top;
            BarcodeRightTopPointX = right;
            BarcodeRightTopPointY = top;
            BarcodeRightBottomPointX = right;
            BarcodeRightBottomPointY = bottom;
            BarcodeLeftBottomPointX = left;
            BarcodeLeftBottomPointY = bottom;
        }

        /// <summary>
        /// Puts the centre line of a book in the middle of the preview.
        /// </summary>
        public void InitilizationBookCroppingRectSize()
        {
            // Example: a preview 1024 wide puts the line at X = 512.
            BookVerticalX = PreviewWidth / 2;
        }

        /// <summary>
        /// Puts the magazine crop frame back on the picture: the part of the preview the camera
        /// picture fills (kept in its aspect), less a tenth on every side.
        /// </summary>
        /// <param name="videoManager">Devices of the navigation; gives the picture size.</param>
        public void InitilizationMagazineCroppingRectSize(VideoManagerViewModel videoManager)
        {
            // Starts from the whole preview as the picture area. This is used when no usable
            // resolution exists.
            double pictureWidth = PreviewWidth;
            double pictureHeight = PreviewHeight;
            // videoManager and its MainDeviceScene are read without a check. Only the resolution
            // may be null, which keeps the whole-preview fallback.
            ResolutionModel resolution = videoManager.MainDeviceScene.CurrentPreviewResolution;
            if (resolution != null && resolution.Width > 0 && resolution.Height > 0 && PreviewWidth > 0 && PreviewHeight > 0)
            {
                // The smaller of the two ratios fits the picture inside the preview with its
                // aspect kept. Example: for a 1000x600 preview and a 1920x1080 picture, the ratios
                // are about 0.521 and 0.556, so the scale is about 0.521 and the picture is
                // 1000x562.5.
                double scale = System.Math.Min(PreviewWidth / resolution.Width, PreviewHeight / resolution.Height);
                pictureWidth = resolution.Width * scale;
                pictureHeight = resolution.Height * scale;
            }
            // Adds half the letterbox margin, which centres the picture, plus a tenth of the
            // picture. Continuing the example: left = 0 + 100 = 100, top = 18.75 + 56.25 = 75,
            // right = 100 + 800 = 900 and bottom = 75 + 450 = 525.
            double left = (PreviewWidth - pictureWidth) / 2 + pictureWidth / 10;
            double top = (PreviewHeight - pictureHeight) / 2 + pictureHeight / 10;
            double right = left + pictureWidth * 8 / 10;
            double bottom = top + pictureHeight * 8 / 10;
            CroppingLeftTopPointX = left;
            CroppingLeftTopPointY = top;
            CroppingRightTopPointX = right;
            CroppingRightTopPointY = top;
            CroppingRightBottomPointX = right;
            CroppingRightBottomPointY = bottom;
            CroppingLeftBottomPointX = left;
            CroppingLeftBottomPointY = bottom;
        }
    }
}
