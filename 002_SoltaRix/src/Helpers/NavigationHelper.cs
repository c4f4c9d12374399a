namespace SoltaRix.Helpers
{
    public static class NavigationHelper
    {
    }
}
