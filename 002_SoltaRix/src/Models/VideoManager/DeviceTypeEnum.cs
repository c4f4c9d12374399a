namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// Type of a device (DeviceModel.DeviceType).
    /// </summary>
    public enum DeviceTypeEnum
    {
        /// <summary>
        /// SDK camera mode 0: a filter camera.
        /// </summary>
        NORMAL = 0,
        /// <summary>
        /// SDK camera mode 1: a PCI express camera.
        /// </summary>
        HDMI = 1,
        Main,
        Sub,
        Share,
        DVBCamera,
        AUDIO
    }
}
