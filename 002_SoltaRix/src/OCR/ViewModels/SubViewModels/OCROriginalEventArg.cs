using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    /// <summary>
    /// The OCR image view mode changed.
    /// </summary>
    public class OCROriginalEventArg : EventArgs
    {
        public ViewMode ViewMode { get; set; }
    }
}
