namespace SoltaRix.Models.Services
{
    public class CroppingOptionModels
    {
    }
}
