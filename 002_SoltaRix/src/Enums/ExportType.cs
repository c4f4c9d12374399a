namespace SoltaRix.Enums
{
    /// <summary>
    /// How book spreads are exported.
    /// </summary>
    public enum ExportType
    {
        Combine,
        NotCombine,
        NotCombineFlipRight,
        OddOnly,
        EvenOnly
    }
}
