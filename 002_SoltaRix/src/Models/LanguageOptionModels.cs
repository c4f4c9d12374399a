namespace SoltaRix.Models
{
    public class LanguageOptionModels
    {
    }
}
