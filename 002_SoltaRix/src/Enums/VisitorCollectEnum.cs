namespace SoltaRix.Enums
{
    /// <summary>
    /// Visitor capture modes; the values match TimingEnum, which they are cast to.
    /// </summary>
    public enum VisitorCollectEnum
    {
        Manual = 0,
        Auto = 1
    }
}
