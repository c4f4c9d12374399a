namespace SoltaRix.Enums
{
    public enum TranslatorDictionaryEnum
    {

    }
}
