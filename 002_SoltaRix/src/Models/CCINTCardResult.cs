using System.Collections.Generic;

namespace SoltaRix.Models
{
    /// <summary>
    /// The fields read from a business card.
    /// </summary>
    public class CCINTCardResult
    {
        public List<CCINTCardItem> item_list { get; set; }
    }
}
