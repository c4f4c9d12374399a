namespace SoltaRix.Helpers
{
    public static class EmailHelper
    {
    }
}
