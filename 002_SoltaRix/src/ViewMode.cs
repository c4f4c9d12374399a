namespace SoltaRix
{
    public enum ViewMode
    {
        Fit,
        Manual,
        Original
    }
}
