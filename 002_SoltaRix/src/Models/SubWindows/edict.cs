using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// English dictionary section.
    /// </summary>
    public class edict
    {
        public List<itemgroup> item { get; set; }
    }
}
