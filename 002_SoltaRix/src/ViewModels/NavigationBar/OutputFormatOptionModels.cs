namespace SoltaRix.ViewModels.NavigationBar
{
    public class OutputFormatOptionModels
    {
    }
}
