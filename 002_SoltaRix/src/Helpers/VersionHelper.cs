using SoltaRix.ViewModels.Services.SubWindows;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// The edition of this build, read from the software configuration.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// GALVALIX when the configured software name holds that word, otherwise IRIS.
        /// </summary>
        public static VersionEnum GetVersionMode()
        {
            string name = App.SoftwareModel?.Soft_Name ?? string.Empty;
            return name.ToUpper().Contains("GALVALIX") ? VersionEnum.GALVALIX : VersionEnum.IRIS;
        }
    }
}
