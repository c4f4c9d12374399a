namespace SoltaRix.ViewModels.NavigationBar
{
    public interface IDDocumentNavigationViewModelService
    {
    }
}
