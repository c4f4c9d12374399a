namespace SoltaRix.Helpers.CmOCR
{
    public static class CmOCRProcessHelper
    {
    }
}
