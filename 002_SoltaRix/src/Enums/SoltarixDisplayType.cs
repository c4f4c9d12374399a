namespace SoltaRix.Enums
{
    /// <summary>
    /// Normal or full-screen display.
    /// </summary>
    public enum SoltarixDisplayType
    {
        Normal,
        FullScreen
    }
}
