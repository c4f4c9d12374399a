namespace SoltaRix.Enums
{
    public enum DeviceFrequency
    {
        FiveTiHZ,
        SixTiHZ
    }
}
