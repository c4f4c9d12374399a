namespace SoltaRix.Helpers
{
    public static class DiskManagerHelper
    {
    }
}
