namespace SoltaRix.Models.Navigation
{
    public class OutputFormatOptionModel
    {
    }
}
