using SoltaRix.Models.VideoManager;

namespace SoltaRix.Enums
{
    /// <summary>
    /// Device types as the preview names them. The values are DeviceTypeEnum members, so they
    /// compare with DeviceModel.DeviceType.
    /// </summary>
    public static class PixMode
    {
        /// <summary>
        /// The main capture-video device; picture in picture takes the other devices.
        /// </summary>
        public const DeviceTypeEnum CaptureVideo = DeviceTypeEnum.Main;
    }
}
