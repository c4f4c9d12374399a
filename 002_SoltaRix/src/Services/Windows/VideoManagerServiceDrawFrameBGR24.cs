namespace SoltaRix.Services.Windows
{
    public class VideoManagerServiceDrawFrameBGR24
    {
    }
}
