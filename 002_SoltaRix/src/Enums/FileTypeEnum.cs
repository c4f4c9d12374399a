namespace SoltaRix.Enums
{
    /// <summary>
    /// Kinds of files.
    /// </summary>
    public enum FileTypeEnum
    {
        Unknown,
        Picture,
        Video,
        PDF,
        Word,
        Excel,
        Text
    }
}
