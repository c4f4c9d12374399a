namespace SoltaRix.Helpers
{
    public static class BitmapHelper
    {
    }
}
