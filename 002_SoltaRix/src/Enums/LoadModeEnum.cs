namespace SoltaRix.Enums
{
    /// <summary>
    /// How file attributes are loaded.
    /// </summary>
    public enum LoadModeEnum
    {
        Normal,
        IgnoreZeroSize
    }
}
