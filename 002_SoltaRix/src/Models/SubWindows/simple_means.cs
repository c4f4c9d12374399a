using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// Short meanings: word forms and the phonetic symbol entries.
    /// </summary>
    public class simple_means
    {
        public exchange exchange { get; set; }

        public List<SymbolItem> symbols { get; set; }
    }
}
