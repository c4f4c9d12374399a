namespace SoltaRix.Enums
{
    /// <summary>
    /// How two images are merged.
    /// </summary>
    public enum MergeModeEnum
    {
        DoubleHorizontal,
        BookAdjust
    }
}
