namespace SoltaRix.Helpers.CmImage
{
    public static class CmImageHelper
    {
    }
}
