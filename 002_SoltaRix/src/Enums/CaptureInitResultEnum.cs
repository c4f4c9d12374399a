namespace SoltaRix.Enums
{
    public enum CaptureInitResultEnum
    {
        FAILURE,
        SUCCESS,
        TIMEOUT
    }
}
