namespace SoltaRix.Enums
{
    /// <summary>
    /// States of the whiteboard panel.
    /// </summary>
    public enum WhiteBorderStateEnum
    {
        Mouse,
        Annotation,
        WhiteBorder
    }
}
