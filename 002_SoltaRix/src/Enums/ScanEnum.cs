namespace SoltaRix.Enums
{
    public enum ScanEnum
    {
        DoubleHorzontal,
        DoubleVertical,
        Multiple,
        ScanIdCard,
        Single,
        TTS
    }
}
