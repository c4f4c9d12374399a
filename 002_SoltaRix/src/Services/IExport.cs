namespace SoltaRix.Services
{
    public interface IExport
    {
    }
}
