namespace SoltaRix.Services
{
    public interface IFileExtension
    {
    }
}
