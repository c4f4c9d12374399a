namespace SoltaRix.Helpers
{
    public static class PointHelper
    {
    }
}
