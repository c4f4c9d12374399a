namespace SoltaRix.Services
{
    public interface IScanCapture
    {
    }
}
