namespace SoltaRix.Helpers
{
    public static class FileIsLockedHelper
    {
    }
}
