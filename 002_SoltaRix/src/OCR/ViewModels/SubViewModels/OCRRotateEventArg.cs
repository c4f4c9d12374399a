using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// Rotates the OCR image.
    /// </summary>
    public class OCRRotateEventArg : EventArgs
    {
        /// <summary>
        /// Degrees; negative turns left.
        /// </summary>
        public int Rotate { get; set; }

        /// <summary>
        /// Where the rotated image is written.
        /// </summary>
        public string DestPath { get; set; }
    }
}
