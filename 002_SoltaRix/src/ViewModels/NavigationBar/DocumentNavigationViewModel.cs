namespace SoltaRix.ViewModels.NavigationBar
{
    public class DocumentNavigationViewModel
    {
    }
}
