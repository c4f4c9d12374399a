namespace SoltaRix.Helpers
{
    public static class ShopConsts
    {
    }
}
