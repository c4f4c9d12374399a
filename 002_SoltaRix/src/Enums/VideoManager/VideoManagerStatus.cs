namespace SoltaRix.Enums.VideoManager
{
    /// <summary>
    /// State of the video manager.
    /// </summary>
    public enum VideoManagerStatus
    {
        Normal,
        NoDevice,
        OnlySubDevice,
        DeviceBusy,
        ChangingResolution
    }
}
