namespace SoltaRix.Helpers
{
    public static class LastSettingHelper
    {
    }
}
