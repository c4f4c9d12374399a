namespace SoltaRix.ViewModels.Services.SubWindows
{
    public enum VersionEnum
    {
        GALVALIX,
        IRIS
    }
}
