namespace SoltaRix.Helpers
{
    public static class ApplicationHelper
    {
    }
}
