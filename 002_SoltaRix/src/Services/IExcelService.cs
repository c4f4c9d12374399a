namespace SoltaRix.Services
{
    public interface IExcelService
    {
    }
}
