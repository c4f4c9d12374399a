namespace SoltaRix.Services.Navigation
{
    public interface IVideo
    {
    }
}
