namespace SoltaRix.Enums
{
    /// <summary>
    /// Dictionaries of the translator, as Config\SoftwareConfig.json lists them
    /// (TranslatorDictionaryList).
    /// </summary>
    public enum TranslatorDictionaryEnum
    {
        Simple,
        Detailed
    }
}
