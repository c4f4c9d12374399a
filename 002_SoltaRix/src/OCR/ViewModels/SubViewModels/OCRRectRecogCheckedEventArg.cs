using System;

namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    public class OCRRectRecogCheckedEventArg : EventArgs
    {
    }
}
