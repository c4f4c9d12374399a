namespace SoltaRix.Enums.VideoManager
{
    /// <summary>
    /// Whether devices are shown one at a time or as a list.
    /// </summary>
    public enum DeviceListModelEnum
    {
        Normal,
        ListModel
    }
}
