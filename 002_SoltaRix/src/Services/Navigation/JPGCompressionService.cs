using SoltaRix.Enums.SubWindows;
using SoltaRix.Helpers;
using SoltaRix.Helpers.Export;

namespace SoltaRix.Services.Navigation
{
    /// <summary>
    /// JPG quality from the compression chosen in the settings (last setting "Key_JPGCompression").
    /// </summary>
    public class JPGCompressionService : IJPGCompression
    {
        /// <summary>
        /// Uses the same mapping as PDF images: High 50, Standard 75, Low 90; no choice gives 75.
        /// </summary>
        public int GetJPGCompressionValue()
        {
            CompressionEnum compression = LastSettingHelper.ReadValue<CompressionEnum>("Key_JPGCompression");
            return ExportApplictionHelper.Instance.SetPDFQuality(compression);
        }
    }
}
