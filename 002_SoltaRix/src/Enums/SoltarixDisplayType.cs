namespace SoltaRix.Enums
{
    public enum SoltarixDisplayType
    {
        FullScreen,
        Normal
    }
}
