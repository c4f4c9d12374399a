namespace SoltaRix.Services.Navigation
{
    public interface IRecoverTempFile
    {
    }
}
