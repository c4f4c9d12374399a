namespace SoltaRix
{
    /// <summary>
    /// How an image is fitted into its view.
    /// </summary>
    public enum ViewMode
    {
        Fit,
        Original,
        Manual
    }
}
