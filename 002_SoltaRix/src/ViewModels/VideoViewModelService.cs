namespace SoltaRix.ViewModels
{
    public class VideoViewModelService
    {
    }
}
