namespace SoltaRix.Helpers
{
    public static class GenericKey
    {
    }
}
