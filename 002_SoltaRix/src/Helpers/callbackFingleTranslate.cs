namespace SoltaRix.Helpers
{
    public delegate void callbackFingleTranslate();
}
