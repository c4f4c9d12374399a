namespace SoltaRix.Enums
{
    /// <summary>
    /// Dictionaries of the translator. The code names no member yet.
    /// </summary>
    public enum TranslatorDictionaryEnum
    {
    }
}
