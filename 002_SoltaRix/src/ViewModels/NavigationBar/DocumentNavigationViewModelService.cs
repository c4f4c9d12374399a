namespace SoltaRix.ViewModels.NavigationBar
{
    public class DocumentNavigationViewModelService
    {
    }
}
