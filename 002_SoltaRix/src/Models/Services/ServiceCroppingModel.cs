using SoltaRix.Enums;
using SoltaRix.Helpers;
using System.Collections.Generic;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// How one capture is cropped: the cropping mode, the crop rectangles found or drawn on
    /// the preview, and the corners of the manual, barcode and URL frames in preview coordinates.
    /// </summary>
    public class ServiceCroppingModel
    {
        public CroppingEnum Cropping { get; set; }

        /// <summary>
        /// Crop rectangles, one per page to cut out.
        /// </summary>
        public List<MRectR> ListRect { get; set; } = new List<MRectR>();

        public double CroppingLeftTopPointX { get; set; }

        public double CroppingLeftTopPointY { get; set; }

        public double CroppingRightTopPointX { get; set; }

        public double CroppingRightTopPointY { get; set; }

        public double CroppingRightBottomPointX { get; set; }

        public double CroppingRightBottomPointY { get; set; }

        public double CroppingLeftBottomPointX { get; set; }

        public double CroppingLeftBottomPointY { get; set; }

        public double BarcodeLeftTopPointX { get; set; }

        public double BarcodeLeftTopPointY { get; set; }

        public double BarcodeRightTopPointX { get; set; }

        public double BarcodeRightTopPointY { get; set; }

        public double BarcodeRightBottomPointX { get; set; }

        public double BarcodeRightBottomPointY { get; set; }

        public double BarcodeLeftBottomPointX { get; set; }

        public double BarcodeLeftBottomPointY { get; set; }

        public double CroppingUrlAccessLeftTopPointX { get; set; }

        public double CroppingUrlAccessLeftTopPointY { get; set; }

        public double CroppingUrlAccessRightBottomPointX { get; set; }

        public double CroppingUrlAccessRightBottomPointY { get; set; }
    }
}
