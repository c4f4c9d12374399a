namespace SoltaRix.OCR.ViewModels.SubViewModels
{
    public class OCRWatermarkParameterModel
    {
    }
}
