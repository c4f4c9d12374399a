namespace SoltaRix.Services
{
    public interface IDCardHelper
    {
    }
}
