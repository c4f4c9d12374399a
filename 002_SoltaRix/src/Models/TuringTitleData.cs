namespace SoltaRix.Models
{
    /// <summary>
    /// A recognised book cover: the book id, its title sound and its resource package.
    /// </summary>
    public class TuringTitleData
    {
        public int bookId { get; set; }

        public string nameUrl { get; set; }

        public string zipUrl { get; set; }
    }
}
