namespace SoltaRix.Services.Navigation
{
    public interface IOptionContent
    {
    }
}
