namespace SoltaRix.Enums
{
    public enum BarcodeScanEnum
    {
        MultiBarcode,
        SingleBarcode,
        URLAccess
    }
}
