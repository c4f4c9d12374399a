using SoltaRix.Helpers;

namespace SoltaRix.Services
{
    /// <summary>
    /// Holds the user's choice on the antivirus tip of the visualizer.
    /// </summary>
    public class AntivirusSvc
    {
        private static readonly AntivirusSvc instance = new AntivirusSvc();

        public static AntivirusSvc Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True once the user ticked "don't show again"; kept in the last settings.
        /// </summary>
        public bool IsDotShowAgain
        {
            get { return LastSettingHelper.ReadValue<bool>("Key_Antivirus_IsDotShowAgain"); }
            set { LastSettingHelper.WriteValue("Key_Antivirus_IsDotShowAgain", value); }
        }
    }
}
