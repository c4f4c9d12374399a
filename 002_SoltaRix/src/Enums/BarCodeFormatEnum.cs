namespace SoltaRix.Enums
{
    public enum BarCodeFormatEnum
    {
        D1Barcode,
        D2Barcode
    }
}
