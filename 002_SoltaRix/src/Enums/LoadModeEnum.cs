namespace SoltaRix.Enums
{
    public enum LoadModeEnum
    {
        IgnoreZeroSize,
        Normal
    }
}
