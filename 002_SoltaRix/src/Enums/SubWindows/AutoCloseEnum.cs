namespace SoltaRix.Enums.SubWindows
{
    /// <summary>
    /// Kind of an auto-closing message window.
    /// </summary>
    public enum AutoCloseEnum
    {
        OnlyInfo,
        OnlyWarn,
        WarnInfo
    }
}
