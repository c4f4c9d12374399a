namespace SoltaRix.Models.VideoManager
{
    public class AudioDeviceModel
    {
    }
}
