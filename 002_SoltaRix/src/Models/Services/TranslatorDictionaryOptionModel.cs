namespace SoltaRix.Models.Services
{
    public class TranslatorDictionaryOptionModel
    {
    }
}
