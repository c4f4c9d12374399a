namespace SoltaRix.Services
{
    public interface IVideoManagerServiceDrawFrame
    {
    }
}
