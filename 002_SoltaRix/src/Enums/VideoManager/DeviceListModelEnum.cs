namespace SoltaRix.Enums.VideoManager
{
    public enum DeviceListModelEnum
    {
        ListModel,
        Normal
    }
}
