namespace SoltaRix.Helpers
{
    public static class HttpHelper
    {
    }
}
