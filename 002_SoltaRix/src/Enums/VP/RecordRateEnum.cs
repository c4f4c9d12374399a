namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Recording format options. The code names no member yet.
    /// </summary>
    public enum RecordRateEnum
    {
    }
}
