/*
 * A plain data carrier with no logic or change notification. Its three switches are bools that
 * read false when never set, and every other option is a string that stays null until assigned.
 */
namespace SoltaRix.Models.NavigationBar
{
    /// <summary>
    /// The saved options of a hot-key preset, as read from its settings: options by mode name.
    /// </summary>
    public class NavigationValuesModel
    {
        public string ChildPath { get; set; }

        public bool AutoRotate { get; set; }

        public bool EdgeRestore { get; set; }

        public bool RemoveFinger { get; set; }

        /// <summary>
        /// Modes such as this one are kept as text rather than enums, so any string is accepted and
        /// nothing here checks it.
        /// </summary>
        public string Cropping { get; set; }

        public string ImageSetting { get; set; }

        public string NameFormat { get; set; }

        public string OutputFormat { get; set; }

        public string Prefix { get; set; }

        public string Timing { get; set; }

        public string Scan { get; set; }

        public string SelectLanguageOption { get; set; }

        public string BarcodeFormat { get; set; }

        public string Region { get; set; }

        public string IdentityFormat { get; set; }

        public string CurrentAudioDevice { get; set; }

        public string Email { get; set; }
    }
}
