using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SoltaRix.Models.SubWindows
{
    /// <summary>
    /// General knowledge section; its fields are kept as read and shown as text.
    /// </summary>
    public class general_knowledge
    {
        [JsonExtensionData]
        public IDictionary<string, JToken> Fields { get; set; } = new Dictionary<string, JToken>();

        /// <summary>
        /// The texts of every field, one a line.
        /// </summary>
        public override string ToString()
        {
            IEnumerable<JValue> values = Fields.Values.SelectMany(v => v is JContainer container
                ? container.Descendants().OfType<JValue>()
                : new[] { v as JValue });
            return string.Join("\n", values.Where(v => v != null).Select(v => v.ToString()).Where(s => !string.IsNullOrEmpty(s)));
        }
    }
}
