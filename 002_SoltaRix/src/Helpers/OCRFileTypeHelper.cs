using SoltaRix.OCR.Enums;
using System.IO;
using System.Linq;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The kind of a file in the OCR folder, by its extension.
    /// </summary>
    public static class OCRFileTypeHelper
    {
        private static readonly string[] pictureExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff" };

        /// <summary>
        /// Picture or PDF; Unknown for any other file.
        /// </summary>
        public static OCRFileTypeEnum CheckFileType(string path)
        {
            if (string.IsNullOrEmpty(path))
                return OCRFileTypeEnum.Unknown;
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (pictureExtensions.Contains(extension))
                return OCRFileTypeEnum.Picture;
            if (extension == ".pdf")
                return OCRFileTypeEnum.PDF;
            return OCRFileTypeEnum.Unknown;
        }
    }
}
