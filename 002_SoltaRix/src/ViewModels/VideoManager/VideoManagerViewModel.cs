namespace SoltaRix.ViewModels.VideoManager
{
    public class VideoManagerViewModel
    {
    }
}
