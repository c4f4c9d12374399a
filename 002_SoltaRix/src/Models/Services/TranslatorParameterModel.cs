namespace SoltaRix.Models.Services
{
    public class TranslatorParameterModel
    {
    }
}
