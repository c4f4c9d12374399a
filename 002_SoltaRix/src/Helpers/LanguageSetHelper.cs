using LanleVel.Log;
using LanleVel.MVVM.Framework;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// Texts of the current language package.
    /// </summary>
    public static class LanguageSetHelper
    {
        /// <summary>
        /// The key of the current language, such as "en-us".
        /// </summary>
        public static string LanguageKey
        {
            get { return LanguageHelper.CurrentLanguage; }
        }

        /// <summary>
        /// The text of key in the current package; the key itself when the package has no such
        /// text, and an empty string for an empty key.
        /// </summary>
        public static string GetLanguage(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            string text;
            if (LanguageHelper.CurrentPackage != null && LanguageHelper.CurrentPackage.TryGetValue(key, out text))
                return text;
            LogHelper.LogInfo("Language key not found: " + key);
            return key;
        }
    }
}
