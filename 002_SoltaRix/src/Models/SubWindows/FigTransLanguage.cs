using System.Collections.ObjectModel;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A language of the translation service: its code (sent as from/to) and its name.
    /// </summary>
    public class FigTransLanguage
    {
        /// <summary>
        /// Language code of the translation service, such as en or zh.
        /// </summary>
        public string NCode { get; set; }

        /// <summary>
        /// Name shown in the language lists.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// A new list of every language the translation service takes.
        /// </summary>
        public static ObservableCollection<FigTransLanguage> GetLanuages()
        {
            return new ObservableCollection<FigTransLanguage>
            {
                new FigTransLanguage { NCode = "zh", Name = "Simplified chinese" },
                new FigTransLanguage { NCode = "cht", Name = "Traditional chinese" },
                new FigTransLanguage { NCode = "en", Name = "English" },
                new FigTransLanguage { NCode = "jp", Name = "Japanese" },
                new FigTransLanguage { NCode = "kor", Name = "Korean" },
                new FigTransLanguage { NCode = "fra", Name = "French" },
                new FigTransLanguage { NCode = "de", Name = "German" },
                new FigTransLanguage { NCode = "spa", Name = "Spanish" },
                new FigTransLanguage { NCode = "it", Name = "Italian" },
                new FigTransLanguage { NCode = "pt", Name = "Portuguese" },
                new FigTransLanguage { NCode = "ru", Name = "Russian" },
                new FigTransLanguage { NCode = "ara", Name = "Arabic" },
                new FigTransLanguage { NCode = "th", Name = "Thai" },
                new FigTransLanguage { NCode = "vie", Name = "Vietnamese" },
                new FigTransLanguage { NCode = "nl", Name = "Dutch" },
                new FigTransLanguage { NCode = "pl", Name = "Polish" },
                new FigTransLanguage { NCode = "el", Name = "Greek" }
            };
        }
    }
}
