namespace SoltaRix.Helpers
{
    public static class PathHelper
    {
    }
}
