namespace SoltaRix.Models.Services
{
    public class BookWaitPorcessPageModel
    {
    }
}
