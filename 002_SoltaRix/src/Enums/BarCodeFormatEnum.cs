namespace SoltaRix.Enums
{
    /// <summary>
    /// Barcode dimension.
    /// </summary>
    public enum BarCodeFormatEnum
    {
        D1Barcode,
        D2Barcode
    }
}
