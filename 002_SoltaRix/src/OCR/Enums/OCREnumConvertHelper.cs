using SoltaRix.Enums;

namespace SoltaRix.OCR.Enums
{
    /// <summary>
    /// Converts output formats of the folder view into those of the OCR window.
    /// </summary>
    public static class OCREnumConvertHelper
    {
        /// <summary>
        /// A PDF made through OCR is a searchable PDF; Text, Word and Excel stay as they are.
        /// </summary>
        public static OutputFormatEnum ConvertToOCROutPut(OutputFormatEnum outputFormat)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.PDF:
                    return OutputFormatEnum.PDF_Searchable;
                default:
                    return outputFormat;
            }
        }
    }
}
