namespace SoltaRix.Enums
{
    /// <summary>
    /// Power-line frequency against flicker: 50 Hz or 60 Hz.
    /// </summary>
    public enum DeviceFrequency
    {
        FiveTiHZ,
        SixTiHZ
    }
}
