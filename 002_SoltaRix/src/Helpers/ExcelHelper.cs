namespace SoltaRix.Helpers
{
    public static class ExcelHelper
    {
    }
}
