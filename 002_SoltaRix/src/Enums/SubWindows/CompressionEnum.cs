namespace SoltaRix.Enums.SubWindows
{
    /// <summary>
    /// Compression of PDF, video and time-lapse output; Disable_IHQC means no compression.
    /// </summary>
    public enum CompressionEnum
    {
        Disable_IHQC,
        Low,
        Standard,
        High
    }
}
