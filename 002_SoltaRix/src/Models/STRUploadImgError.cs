namespace SoltaRix.Models
{
    /// <summary>
    /// Result of sending an image to STR recognition.
    /// </summary>
    public enum STRUploadImgError
    {
        /// <summary>
        /// Recognised.
        /// </summary>
        None,
        /// <summary>
        /// The image does not match the template.
        /// </summary>
        Mismatching,
        /// <summary>
        /// No network connection.
        /// </summary>
        NetDisConnected,
        /// <summary>
        /// Any other network failure.
        /// </summary>
        AnotherNetError
    }
}
