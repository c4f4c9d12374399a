namespace SoltaRix.Enums
{
    /// <summary>
    /// What the new-word export writes.
    /// </summary>
    public enum ExportWordEnum
    {
        OnlyWord,
        WordAndSimpleContent,
        WordAndAllContent
    }
}
