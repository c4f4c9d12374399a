namespace SoltaRix.Helpers
{
    public static class ShowDialogHelper
    {
    }
}
