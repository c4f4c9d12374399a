namespace SoltaRix.Enums
{
    /// <summary>
    /// Timing modes of capture.
    /// </summary>
    public enum TimingEnum
    {
        Manual = 0,
        Auto = 1,
        TimingFive = 2,
        TimingSeven = 3
    }
}
