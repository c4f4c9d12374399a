using System;

namespace SoltaRix.EventHandlers.ShareImage
{
    /// <summary>
    /// Progress of sharing images.
    /// </summary>
    public class ShareImageProStatusEventArg : EventArgs
    {
        /// <summary>
        /// Images to share.
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// Images shared so far.
        /// </summary>
        public int ProcessedCount { get; set; }
    }
}
