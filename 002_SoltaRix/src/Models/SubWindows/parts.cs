using System.Collections.Generic;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// One part of speech; for English the meanings are texts, for Chinese each is a JSON object
    /// read as zhMeans.
    /// </summary>
    public class parts
    {
        public string part { get; set; }

        public List<object> means { get; set; }
    }
}
