namespace SoltaRix.Models.VideoManager
{
    public class VideoFormatModel
    {
    }
}
