namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// Masks of the visualizer.
    /// </summary>
    public enum MaskEnum
    {
        RectMask,
        EllispeMask,
        UpMask,
        DownMask,
        LeftMask,
        RightMask
    }
}
