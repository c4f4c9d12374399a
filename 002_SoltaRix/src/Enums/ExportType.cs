namespace SoltaRix.Enums
{
    public enum ExportType
    {
        Combine,
        EvenOnly,
        NotCombine,
        NotCombineFlipRight,
        OddOnly
    }
}
