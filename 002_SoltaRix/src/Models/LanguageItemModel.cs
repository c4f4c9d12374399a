namespace SoltaRix.Models
{
    public class LanguageItemModel
    {
    }
}
