namespace SoltaRix.Enums
{
    public enum ImageSettingEnum
    {
        BlackAndWhiteDocument,
        FullColor
    }
}
