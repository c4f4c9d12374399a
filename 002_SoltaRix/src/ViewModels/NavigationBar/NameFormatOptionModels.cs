namespace SoltaRix.ViewModels.NavigationBar
{
    public class NameFormatOptionModels
    {
    }
}
