namespace SoltaRix.Models.Services
{
    public class MImage
    {
    }
}
