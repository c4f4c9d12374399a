namespace SoltaRix.Services.Navigation
{
    public interface IUpdateTempUIWhenProcessComplete
    {
    }
}
