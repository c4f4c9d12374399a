namespace SoltaRix.ViewModels.VideoManager
{
    public class VideoNavigationViewModelService
    {
    }
}
