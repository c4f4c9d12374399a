namespace SoltaRix.Models
{
    /// <summary>
    /// Reply of the business card service; code 200 means success.
    /// </summary>
    public class CCINTCardResp
    {
        public int code { get; set; }

        public string message { get; set; }

        public CCINTCardResult result { get; set; }
    }
}
