using System.Collections.Generic;

namespace SoltaRix.Models
{
    /// <summary>
    /// Reply of the advert service.
    /// </summary>
    public class GetAdvertResp
    {
        public List<AdvertContent> result { get; set; }
    }
}
