namespace SoltaRix.Enums.SubWindows
{
    /// <summary>
    /// Where the sub camera image is merged into the main image.
    /// </summary>
    public enum SubCameraEnum
    {
        None,
        TopLeft,
        TopRight,
        RightTop,
        RightBottom,
        BottomRight,
        BottomLeft,
        LeftBottom,
        LeftTop
    }
}
