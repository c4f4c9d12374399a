namespace SoltaRix.Helpers
{
    public static class User32Helper
    {
    }
}
