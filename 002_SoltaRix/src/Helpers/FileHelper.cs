namespace SoltaRix.Helpers
{
    public static class FileHelper
    {
    }
}
