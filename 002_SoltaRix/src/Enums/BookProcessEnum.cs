namespace SoltaRix.Enums
{
    /// <summary>
    /// The stages ImageProcessHelper.Capture_BookImageProcess reports while it processes a
    /// book spread.
    /// </summary>
    public enum BookProcessEnum
    {
        /// <summary>
        /// The spread is cut into its two pages (BookPagePathList holds them).
        /// </summary>
        CroppingComplete,

        /// <summary>
        /// The left page is in DstList[0].
        /// </summary>
        LeftProcessComplete,

        /// <summary>
        /// The right page is in DstList[1].
        /// </summary>
        RightProcessComplete
    }
}
