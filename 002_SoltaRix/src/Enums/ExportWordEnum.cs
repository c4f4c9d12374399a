namespace SoltaRix.Enums
{
    public enum ExportWordEnum
    {
        OnlyWord,
        WordAndAllContent,
        WordAndSimpleContent
    }
}
