namespace SoltaRix.Enums
{
    public enum FocusStateEnum
    {
        FocusFinished,
        Focusing
    }
}
