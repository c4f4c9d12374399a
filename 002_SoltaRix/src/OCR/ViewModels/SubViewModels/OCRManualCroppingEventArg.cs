using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    public class OCRManualCroppingEventArg : EventArgs
    {
    }
}
