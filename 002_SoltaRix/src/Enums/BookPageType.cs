namespace SoltaRix.Enums
{
    /// <summary>
    /// Side of a book page; in cover mode Left is the front and Right the back cover.
    /// </summary>
    public enum BookPageType
    {
        Left,
        Right
    }
}
