namespace SoltaRix.Enums
{
    public enum NameFormatEnum
    {
        BarCode,
        DateNumberDetail,
        DateTime,
        IDCardName,
        IDCardSN,
        Number
    }
}
