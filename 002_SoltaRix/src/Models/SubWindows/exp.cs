using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// One explanation of a meaning group, with its definitions.
    /// </summary>
    public class exp
    {
        public List<des> des { get; set; }
    }
}
