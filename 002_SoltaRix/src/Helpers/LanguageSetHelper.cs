namespace SoltaRix.Helpers
{
    public static class LanguageSetHelper
    {
    }
}
