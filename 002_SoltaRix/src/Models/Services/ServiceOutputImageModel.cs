using SoltaRix.Enums;

namespace SoltaRix.Models.Services
{
    /// <summary>
    /// How the result of a capture is written: format, naming, prefix and image effect.
    /// </summary>
    public class ServiceOutputImageModel
    {
        public OutputFormatEnum OutputFormat { get; set; }

        public NameFormatEnum NameFormat { get; set; }

        public string Prefix { get; set; }

        public ImageSettingEnum ImageSetting { get; set; }
    }
}
