namespace SoltaRix.Enums
{
    public enum WlanTypeEnum
    {
        AP,
        STA,
        Unknow
    }
}
