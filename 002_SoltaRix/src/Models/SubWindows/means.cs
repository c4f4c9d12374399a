using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// One meaning group of a Chinese dictionary entry.
    /// </summary>
    public class means
    {
        public List<exp> exp { get; set; }
    }
}
