namespace SoltaRix.Services.Navigation
{
    public interface IServiceModelFactory
    {
    }
}
