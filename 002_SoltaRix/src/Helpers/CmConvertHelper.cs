namespace SoltaRix.Helpers
{
    public static class CmConvertHelper
    {
    }
}
