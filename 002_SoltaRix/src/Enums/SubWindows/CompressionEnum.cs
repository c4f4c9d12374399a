namespace SoltaRix.Enums.SubWindows
{
    public enum CompressionEnum
    {
        Disable_IHQC,
        High,
        Low,
        Standard
    }
}
