namespace SoltaRix.Enums
{
    public enum DeviceType
    {
        AUDIO
    }
}
