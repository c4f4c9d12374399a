using SoltaRix.Enums;
using System;
using System.IO;
using System.Linq;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The kind of a file in the folder view, by its extension.
    /// </summary>
    public static class FileTypeHelper
    {
        private static readonly string[] pictureExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".tif", ".tiff", ".gif" };

        private static readonly string[] videoExtensions = { ".mp4", ".avi", ".wmv", ".mov", ".mkv", ".flv", ".mp3", ".wav" };

        // Documents opened by their own program.
        private static readonly string[] wordExtensions = { ".doc", ".docx", ".rtf", ".epub" };

        private static readonly string[] excelExtensions = { ".xls", ".xlsx", ".csv" };

        /// <summary>
        /// The kind of file path names; Unknown for any other extension.
        /// </summary>
        public static FileTypeEnum CheckFileType(string path)
        {
            if (string.IsNullOrEmpty(path))
                return FileTypeEnum.Unknown;
            string extension = Path.GetExtension(path).ToLowerInvariant();
            if (pictureExtensions.Contains(extension))
                return FileTypeEnum.Picture;
            if (extension == ".pdf")
                return FileTypeEnum.PDF;
            if (extension == ".txt")
                return FileTypeEnum.Text;
            if (wordExtensions.Contains(extension))
                return FileTypeEnum.Word;
            if (excelExtensions.Contains(extension))
                return FileTypeEnum.Excel;
            if (videoExtensions.Contains(extension))
                return FileTypeEnum.Video;
            return FileTypeEnum.Unknown;
        }

        /// <summary>
        /// True for a picture file.
        /// </summary>
        public static bool CheckImage(string path)
        {
            return CheckFileType(path) == FileTypeEnum.Picture;
        }
    }
}
