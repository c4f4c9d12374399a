using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// English meanings, examples and similar words of one dictionary item.
    /// </summary>
    public class TrGroup
    {
        public List<string> tr { get; set; }

        public List<string> example { get; set; }

        public List<string> similar_word { get; set; }
    }
}
