using System.Collections.Generic;
using SoltaRix.Models.SubWindows;

namespace SoltaRix.Models
{
    /// <summary>
    /// One item of the English dictionary section.
    /// </summary>
    public class itemgroup
    {
        public List<TrGroup> tr_group { get; set; }
    }
}
