namespace SoltaRix.Enums
{
    /// <summary>
    /// Colour mode of the image.
    /// </summary>
    public enum ImageSettingEnum
    {
        FullColor,
        BlackAndWhiteDocument
    }
}
