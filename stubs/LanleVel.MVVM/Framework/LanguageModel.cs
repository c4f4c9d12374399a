// Stand-in for the maker's MVVM library (LanleVel.MVVM.Framework): one language package, its key
// (such as en-us), its display name and its texts by key.
using System.Collections.Generic;

namespace LanleVel.MVVM.Framework
{
    public class LanguageModel
    {
        public string Key { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Package { get; set; } = new Dictionary<string, string>();
    }
}
