using System;

namespace SoltaRix.EventHandlers.ShareImage
{
    /// <summary>
    /// Sharing images finished.
    /// </summary>
    public class ShareImageEndEventArg : EventArgs
    {
        /// <summary>
        /// Links to the shared images.
        /// </summary>
        public string UrlLink { get; set; }

        /// <summary>
        /// QR code image of the links.
        /// </summary>
        public string QrFilePath { get; set; }
    }
}
