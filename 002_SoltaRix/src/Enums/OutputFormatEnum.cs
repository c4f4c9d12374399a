namespace SoltaRix.Enums
{
    public enum OutputFormatEnum
    {
        BMP,
        Epub,
        Epub_Text,
        Excel,
        Excel_JPG,
        JPG,
        Line,
        Line1,
        MP3,
        MP4,
        Mp3,
        PDF,
        PDF_Searchable,
        PDF_Text,
        PNG,
        TIF,
        Text,
        Text_JPG,
        Wav,
        Word
    }
}
