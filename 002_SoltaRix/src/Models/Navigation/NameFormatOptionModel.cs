namespace SoltaRix.Models.Navigation
{
    public class NameFormatOptionModel
    {
    }
}
