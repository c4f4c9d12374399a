namespace SoltaRix.ViewModels.Services.SubWindows
{
    /// <summary>
    /// Product versions with their own registration.
    /// </summary>
    public enum VersionEnum
    {
        IRIS,
        GALVALIX
    }
}
