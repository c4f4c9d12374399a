namespace SoltaRix.Helpers.StrHelper
{
    public static class BookBottonHelper
    {
    }
}
