namespace SoltaRix.Services
{
    public interface IIDCardRecogniseService
    {
    }
}
