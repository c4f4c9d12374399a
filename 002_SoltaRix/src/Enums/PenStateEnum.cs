namespace SoltaRix.Enums
{
    public enum PenStateEnum
    {
        DisaperingInk,
        HighLightPen,
        SmoothPen
    }
}
