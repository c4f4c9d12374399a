using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// A Chinese meaning entry of a part of speech.
    /// </summary>
    public class zhMeans
    {
        public string part { get; set; }

        public string word_mean { get; set; }

        public List<string> means { get; set; }
    }
}
