using System;

namespace SoltaRix.EventHandlers.IVideoManagerService
{
    /// <summary>
    /// The preview resolution changed.
    /// </summary>
    public class VideoResolutionChangedEventArg : EventArgs
    {
        public int Width { get; set; }

        public int Height { get; set; }

        /// <summary>
        /// Previous width.
        /// </summary>
        public int PreWidth { get; set; }

        /// <summary>
        /// Previous height.
        /// </summary>
        public int PreHeight { get; set; }
    }
}
