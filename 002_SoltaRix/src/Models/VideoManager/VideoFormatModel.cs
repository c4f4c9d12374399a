namespace SoltaRix.Models.VideoManager
{
    /// <summary>
    /// A video format (media type) of a device, such as MJPG or H.264.
    /// </summary>
    public class VideoFormatModel
    {
        public VideoFormatModel()
        {
        }

        public VideoFormatModel(int key, string formatName, DeviceModel device)
        {
            Key = key;
            FormatName = formatName;
            Device = device;
        }

        /// <summary>
        /// Index of the format in the camera SDK.
        /// </summary>
        public int Key { get; set; }

        public string FormatName { get; set; }

        /// <summary>
        /// Device the format belongs to.
        /// </summary>
        public DeviceModel Device { get; set; }
    }
}
