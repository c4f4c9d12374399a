namespace SoltaRix.Helpers
{
    public static class CustomResizeWindow
    {
    }
}
