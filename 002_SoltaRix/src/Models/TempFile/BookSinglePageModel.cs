namespace SoltaRix.Models.TempFile
{
    public class BookSinglePageModel
    {
    }
}
