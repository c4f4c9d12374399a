namespace SoltaRix.Helpers
{
    public static class VersionHelper
    {
    }
}
