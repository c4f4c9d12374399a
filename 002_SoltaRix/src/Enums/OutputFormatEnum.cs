namespace SoltaRix.Enums
{
    /// <summary>
    /// Output formats; several names double as file extensions.
    /// </summary>
    public enum OutputFormatEnum
    {
        JPG,
        PNG,
        BMP,
        TIF,
        PDF,
        PDF_Searchable,
        PDF_Text,
        Word,
        Excel,
        Excel_JPG,
        Text,
        Text_JPG,
        Epub,
        Epub_Text,
        MP4,
        MP3,
        Mp3,
        Wav,
        Line,
        Line1
    }
}
