namespace SoltaRix.Enums.VP
{
    public enum DevieStateEnum
    {
        AP,
        RecordFrm,
        STA,
        USB
    }
}
