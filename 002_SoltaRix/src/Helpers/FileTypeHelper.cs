namespace SoltaRix.Helpers
{
    public static class FileTypeHelper
    {
    }
}
