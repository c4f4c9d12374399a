namespace SoltaRix.Services
{
    public interface IOCROrientationService
    {
    }
}
