using SoltaRix.Enums;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// Maps output formats to file extensions.
    /// </summary>
    public class FileExtensionService : IFileExtension
    {
        /// <summary>
        /// Returns the extension without the dot. The list formats with images (Text_JPG,
        /// Excel_JPG) give "jpg" for the image and the list extension otherwise. Menu separators
        /// (Line, Line1) have no file type and give an empty string.
        /// </summary>
        public string GetExtensionNameFromType(OutputFormatEnum outputFormat, bool isImage = false)
        {
            switch (outputFormat)
            {
                case OutputFormatEnum.BMP:
                    return "bmp";
                case OutputFormatEnum.PNG:
                    return "png";
                case OutputFormatEnum.JPG:
                    return "jpg";
                case OutputFormatEnum.TIF:
                    return "tif";
                case OutputFormatEnum.PDF:
                case OutputFormatEnum.PDF_Searchable:
                case OutputFormatEnum.PDF_Text:
                    return "pdf";
                case OutputFormatEnum.Word:
                    return "docx";
                case OutputFormatEnum.Epub:
                case OutputFormatEnum.Epub_Text:
                    return "epub";
                case OutputFormatEnum.Text:
                    return "txt";
                case OutputFormatEnum.Text_JPG:
                    return isImage ? "jpg" : "txt";
                case OutputFormatEnum.Excel:
                    return "xls";
                case OutputFormatEnum.Excel_JPG:
                    return isImage ? "jpg" : "xls";
                case OutputFormatEnum.Wav:
                    return "wav";
                case OutputFormatEnum.MP3:
                case OutputFormatEnum.Mp3:
                    return "mp3";
                case OutputFormatEnum.MP4:
                    return "mp4";
                default:
                    return string.Empty;
            }
        }
    }
}
