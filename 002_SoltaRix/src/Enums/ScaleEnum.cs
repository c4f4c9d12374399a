namespace SoltaRix.Enums
{
    /// <summary>
    /// Scale options of the status bar; None is the display-only entry.
    /// </summary>
    public enum ScaleEnum
    {
        None
    }
}
