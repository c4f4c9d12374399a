namespace SoltaRix.Enums
{
    /// <summary>
    /// Book capture of normal spreads or of covers.
    /// </summary>
    public enum BookCaptureModeEnum
    {
        Normal,
        Cover
    }
}
