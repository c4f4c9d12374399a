namespace SoltaRix.Models
{
    /// <summary>
    /// One field of a business card, such as name and its value.
    /// </summary>
    public class CCINTCardItem
    {
        public string key { get; set; }

        public string value { get; set; }
    }
}
