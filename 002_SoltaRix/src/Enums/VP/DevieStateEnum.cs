namespace SoltaRix.Enums.VP
{
    /// <summary>
    /// How the device is connected.
    /// </summary>
    public enum DevieStateEnum
    {
        USB = 0,
        AP,
        STA,
        RecordFrm
    }
}
