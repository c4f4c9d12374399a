namespace SoltaRix.Enums
{
    /// <summary>
    /// Pause style of the camera SDK: 0 pauses, 1 continues.
    /// </summary>
    public enum PauseTypeEnum
    {
        PAUSE = 0,
        RESTORE = 1
    }
}
