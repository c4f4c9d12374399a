namespace SoltaRix.Models.Services
{
    public class BookImageInfoModel
    {
    }
}
