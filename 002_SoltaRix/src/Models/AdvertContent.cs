namespace SoltaRix.Models
{
    public class AdvertContent
    {
    }
}
