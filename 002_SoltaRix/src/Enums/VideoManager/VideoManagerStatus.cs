namespace SoltaRix.Enums.VideoManager
{
    public enum VideoManagerStatus
    {
        ChangingResolution,
        DeviceBusy,
        NoDevice,
        Normal,
        OnlySubDevice
    }
}
