namespace SoltaRix.Enums
{
    public enum BookPageType
    {
        Left,
        Right
    }
}
