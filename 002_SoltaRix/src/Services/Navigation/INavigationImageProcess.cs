namespace SoltaRix.Services.Navigation
{
    public interface INavigationImageProcess
    {
    }
}
