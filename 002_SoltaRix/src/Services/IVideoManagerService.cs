namespace SoltaRix.Services
{
    public interface IVideoManagerService
    {
    }
}
