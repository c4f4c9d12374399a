namespace SoltaRix.ViewModels.NavigationBar
{
    public class VisualizerNavigationViewModelService
    {
    }
}
