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
        /// Preview width: the new width the pages are laid out at.
        /// </summary>
        public int PreWidth { get; set; }

        /// <summary>
        /// Preview height: the new height the pages are laid out at.
        /// </summary>
        public int PreHeight { get; set; }
    }
}
