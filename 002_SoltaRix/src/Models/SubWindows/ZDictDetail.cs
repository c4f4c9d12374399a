using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// The detailed meanings of a Chinese dictionary entry.
    /// </summary>
    public class ZDictDetail
    {
        public List<means> means { get; set; }
    }
}
