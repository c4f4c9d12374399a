namespace SoltaRix.Services
{
    public interface IExportNoneImage
    {
    }
}
