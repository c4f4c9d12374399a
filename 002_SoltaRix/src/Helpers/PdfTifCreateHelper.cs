namespace SoltaRix.Helpers
{
    public static class PdfTifCreateHelper
    {
    }
}
