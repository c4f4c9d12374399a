namespace SoltaRix.Models
{
    public class TranslatorWordModel
    {
    }
}
