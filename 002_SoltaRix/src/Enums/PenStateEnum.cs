namespace SoltaRix.Enums
{
    /// <summary>
    /// Pen kinds.
    /// </summary>
    public enum PenStateEnum
    {
        SmoothPen,
        HighLightPen,
        DisaperingInk
    }
}
