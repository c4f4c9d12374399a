namespace SoltaRix.Models.Services
{
    public class TranslatorPreviewOptionModel
    {
    }
}
