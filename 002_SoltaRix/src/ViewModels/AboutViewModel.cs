namespace SoltaRix.ViewModels
{
    public class AboutViewModel
    {
    }
}
