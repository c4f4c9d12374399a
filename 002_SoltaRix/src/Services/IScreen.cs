namespace SoltaRix.Services
{
    public interface IScreen
    {
    }
}
