namespace SoltaRix.Helpers
{
    /// <summary>
    /// Constants the code compares with.
    /// </summary>
    public static class ShopConsts
    {
        /// <summary>
        /// The placeholder image a book cover shows before it is captured.
        /// </summary>
        public const string BookCover = "pack://application:,,,/SoltaRix;component/Images/BookCover.png";

        /// <summary>
        /// The placeholder image of the first page of a merge pair before it is captured.
        /// </summary>
        public const string MergePageTypeA = "pack://application:,,,/SoltaRix;component/Images/MergePageTypeA.png";

        /// <summary>
        /// The placeholder image of the second page of a merge pair before it is captured.
        /// </summary>
        public const string MergePageTypeB = "pack://application:,,,/SoltaRix;component/Images/MergePageTypeB.png";

        /// <summary>
        /// Joins the keys of a shortcut, as in "Ctrl+Alt+C".
        /// </summary>
        public const string ContactPlus = "+";

        /// <summary>
        /// Splits a shortcut into its keys.
        /// </summary>
        public const char ContactCharPlus = '+';
    }
}
