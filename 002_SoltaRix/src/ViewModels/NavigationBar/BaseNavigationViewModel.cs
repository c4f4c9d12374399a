namespace SoltaRix.ViewModels.NavigationBar
{
    public class BaseNavigationViewModel
    {
    }
}
