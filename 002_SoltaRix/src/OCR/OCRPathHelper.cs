namespace SoltaRix.OCR
{
    public static class OCRPathHelper
    {
    }
}
