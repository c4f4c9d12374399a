namespace SoltaRix.Models
{
    /// <summary>
    /// One advert of the advert service: pos 1 is the title text, pos 2 the translation window.
    /// </summary>
    public class AdvertContent
    {
        public int pos { get; set; }

        public string name { get; set; }

        public string url { get; set; }
    }
}
