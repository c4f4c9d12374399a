namespace SoltaRix.Enums
{
    /// <summary>
    /// Focus state of the device.
    /// </summary>
    public enum FocusStateEnum
    {
        Focusing,
        FocusFinished
    }
}
