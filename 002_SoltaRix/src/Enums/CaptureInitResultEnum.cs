namespace SoltaRix.Enums
{
    /// <summary>
    /// Result of loading the camera SDK.
    /// </summary>
    public enum CaptureInitResultEnum
    {
        SUCCESS,
        FAILURE,
        TIMEOUT
    }
}
