namespace SoltaRix.Models.TempFile
{
    public class LanguageOptionModel
    {
    }
}
