namespace SoltaRix.ViewModels.NavigationBar
{
    public class EmailNavigationViewModelService
    {
    }
}
