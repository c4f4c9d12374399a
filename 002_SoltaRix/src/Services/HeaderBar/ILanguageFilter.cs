namespace SoltaRix.Services.HeaderBar
{
    public interface ILanguageFilter
    {
    }
}
