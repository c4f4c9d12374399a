namespace SoltaRix.Models
{
    /// <summary>
    /// A recognised inner page: the book id and the page sound.
    /// </summary>
    public class TuringInnerData
    {
        public int bookId { get; set; }

        public string pageUrl { get; set; }
    }
}
