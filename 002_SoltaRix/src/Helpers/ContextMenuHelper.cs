namespace SoltaRix.Helpers
{
    public static class ContextMenuHelper
    {
    }
}
