namespace SoltaRix.Enums
{
    public enum WhiteBorderStateEnum
    {
        Annotation,
        Mouse,
        WhiteBorder
    }
}
