namespace SoltaRix.ViewModels
{
    /// <summary>
    /// The disk state the disk check sets and captures read, and the answer of the disk-full
    /// window (exit or retry) that DiskSpaceWarningViewModelService keeps.
    /// </summary>
    public class DiskSpaceWarningViewModel
    {
        #region attribute

        /// <summary>
        /// True while the save folder's disk has too little room; captures are refused.
        /// </summary>
        public static bool IsDiskSpaceNotEnough { get; set; }

        /// <summary>
        /// The window was closed with Exit.
        /// </summary>
        public static bool IsExit { get; set; }

        /// <summary>
        /// The window was closed with Retry.
        /// </summary>
        public static bool IsRetry { get; set; }

        #endregion
    }
}
