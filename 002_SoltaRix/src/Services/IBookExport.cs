namespace SoltaRix.Services
{
    public interface IBookExport
    {
    }
}
