namespace SoltaRix.Models.VideoManager
{
    public enum DeviceTypeEnum
    {
        HDMI,
        Main,
        NORMAL,
        Share,
        Sub
    }
}
