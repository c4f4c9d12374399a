namespace SoltaRix.Services.Navigation
{
    public interface ITimingCapture
    {
    }
}
