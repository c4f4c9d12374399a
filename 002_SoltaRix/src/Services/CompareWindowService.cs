namespace SoltaRix.Services
{
    public class CompareWindowService
    {
    }
}
