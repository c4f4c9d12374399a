namespace SoltaRix.Helpers
{
    public static class RegionHelper
    {
    }
}
