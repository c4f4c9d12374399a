namespace SoltaRix.Models.TempFile
{
    public class BookPageModel
    {
    }
}
