namespace SoltaRix.Enums
{
    public enum FileTypeEnum
    {
        Excel,
        PDF,
        Picture,
        Text,
        Unknown,
        Video,
        Word
    }
}
