namespace SoltaRix.Services
{
    public interface IOptionIsEnabled
    {
    }
}
