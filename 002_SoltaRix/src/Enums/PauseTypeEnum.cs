namespace SoltaRix.Enums
{
    public enum PauseTypeEnum
    {
        PAUSE,
        RESTORE
    }
}
