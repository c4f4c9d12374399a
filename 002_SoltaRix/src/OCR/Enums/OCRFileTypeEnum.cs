namespace SoltaRix.OCR.Enums
{
    /// <summary>
    /// The kinds of file the OCR folder lists.
    /// </summary>
    public enum OCRFileTypeEnum
    {
        Unknown,
        Picture,
        PDF
    }
}
