namespace SoltaRix.Enums
{
    /// <summary>
    /// How barcodes are read.
    /// </summary>
    public enum BarcodeScanEnum
    {
        SingleBarcode,
        MultiBarcode,
        URLAccess
    }
}
