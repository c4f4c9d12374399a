namespace SoltaRix.Enums
{
    public enum IDCardTypeEnum
    {
        ANOTHER,
        CARD,
        D1Barcode,
        D2Barcode,
        DLC,
        IDCARD,
        None,
        PCN,
        VAT,
        VLC
    }
}
