using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A phonetic symbol entry: pinyin or the American and British phonetics, and the parts of
    /// speech.
    /// </summary>
    public class SymbolItem
    {
        public string word_symbol { get; set; }

        public string ph_am { get; set; }

        public string ph_en { get; set; }

        public List<parts> parts { get; set; }
    }
}
