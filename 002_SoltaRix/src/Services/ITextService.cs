namespace SoltaRix.Services
{
    public interface ITextService
    {
    }
}
