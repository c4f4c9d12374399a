namespace SoltaRix.Enums
{
    /// <summary>
    /// Kinds of cards and codes the ID card capture recognises.
    /// </summary>
    public enum IDCardTypeEnum
    {
        None,
        IDCARD,
        CARD,
        PCN,
        DLC,
        VLC,
        VAT,
        ANOTHER,
        D1Barcode,
        D2Barcode
    }
}
