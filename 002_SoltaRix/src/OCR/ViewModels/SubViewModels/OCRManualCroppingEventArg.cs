using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// Manual cropping in the OCR window was switched on or off.
    /// </summary>
    public class OCRManualCroppingEventArg : EventArgs
    {
        public bool IsManualCropping { get; set; }
    }
}
