namespace SoltaRix.ViewModels.VideoManager
{
    public class VideoViewModel
    {
    }
}
