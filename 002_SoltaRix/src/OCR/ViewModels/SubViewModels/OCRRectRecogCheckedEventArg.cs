using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// Area recognition in the OCR window was checked or unchecked.
    /// </summary>
    public class OCRRectRecogCheckedEventArg : EventArgs
    {
        public bool IsChecked { get; set; }
    }
}
