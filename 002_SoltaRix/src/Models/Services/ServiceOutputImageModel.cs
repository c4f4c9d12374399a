namespace SoltaRix.Models.Services
{
    public class ServiceOutputImageModel
    {
    }
}
