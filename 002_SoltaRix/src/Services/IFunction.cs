namespace SoltaRix.Services
{
    public interface IFunction
    {
    }
}
