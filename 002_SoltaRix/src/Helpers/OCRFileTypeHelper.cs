namespace SoltaRix.Helpers
{
    public static class OCRFileTypeHelper
    {
    }
}
