namespace SoltaRix.Enums
{
    public enum MergeModeEnum
    {
        BookAdjust,
        DoubleHorizontal
    }
}
