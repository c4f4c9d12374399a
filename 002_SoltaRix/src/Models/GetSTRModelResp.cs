using System.Collections.Generic;

namespace SoltaRix.Models
{
    /// <summary>
    /// Reply of the STR template service.
    /// </summary>
    public class GetSTRModelResp
    {
        public List<STRTemplateItem> result { get; set; }
    }
}
