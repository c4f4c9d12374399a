// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): reads the program's language
// packages, Languages/<key>.xml beside the program, each
//   <Language Name="English"><String Key="Key_...">text</String>...</Language>
// and tells every view model when the current one changes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace LanleVel.MVVM.Framework
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Every package read so far, by language key.
        /// </summary>
        public static Dictionary<string, LanguageModel> languages = new Dictionary<string, LanguageModel>();

        public static event EventHandler LanguageChanged;

        public static string LanguageFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

        public static string CurrentLanguage { get; private set; }

        public static LanguageModel CurrentModel { get; private set; }

        public static Dictionary<string, string> CurrentPackage
        {
            get { return CurrentModel?.Package; }
        }

        /// <summary>
        /// Reads every package in the language folder.
        /// </summary>
        public static void ReadCache()
        {
            foreach (string file in Directory.GetFiles(LanguageFolder, "*.xml"))
                Read(Path.GetFileNameWithoutExtension(file));
        }

        /// <summary>
        /// Makes the package with this key the current one and has every view model read its texts.
        /// </summary>
        public static void LoadLanguage(string key)
        {
            LanguageModel model = Read(key);
            CurrentLanguage = model.Key;
            CurrentModel = model;
            LanguageChanged?.Invoke(null, EventArgs.Empty);
        }

        private static LanguageModel Read(string key)
        {
            lock (languages)
            {
                if (languages.TryGetValue(key, out LanguageModel cached))
                    return cached;
                XElement root = XElement.Load(Path.Combine(LanguageFolder, key + ".xml"));
                var model = new LanguageModel { Key = key, Name = (string)root.Attribute("Name") };
                foreach (XElement item in root.Elements("String"))
                    model.Package[(string)item.Attribute("Key")] = item.Value;
                languages[key] = model;
                return model;
            }
        }
    }
}
