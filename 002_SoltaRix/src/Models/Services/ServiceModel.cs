namespace SoltaRix.Models.Services
{
    public class ServiceModel
    {
    }
}
