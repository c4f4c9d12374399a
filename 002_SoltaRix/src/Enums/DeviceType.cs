using SoltaRix.Models.VideoManager;

namespace SoltaRix.Enums
{
    /// <summary>
    /// Device types as the format switch names them. The values are DeviceTypeEnum members, so
    /// they compare with DeviceModel.DeviceType.
    /// </summary>
    public static class DeviceType
    {
        /// <summary>
        /// A device with audio, which is always reopened on a format change.
        /// </summary>
        public const DeviceTypeEnum AUDIO = DeviceTypeEnum.AUDIO;
    }
}
