namespace SoltaRix.Services.Navigation
{
    public interface INavigationBeforeProcess
    {
    }
}
