using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// Zooms the OCR image.
    /// </summary>
    public class OCRZoomEventArg : EventArgs
    {
        /// <summary>
        /// True enlarges, false shrinks.
        /// </summary>
        public bool IsEnlarge { get; set; }
    }
}
