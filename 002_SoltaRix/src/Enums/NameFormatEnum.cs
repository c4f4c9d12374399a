namespace SoltaRix.Enums
{
    /// <summary>
    /// How output files are named.
    /// </summary>
    public enum NameFormatEnum
    {
        DateTime,
        Number,
        DateNumberDetail,
        BarCode,
        IDCardName,
        IDCardSN
    }
}
