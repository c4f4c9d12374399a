using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The resolution of a listed video device changed.
    /// </summary>
    public class ListVideoResolutionChangedEventArg : EventArgs
    {
        /// <summary>
        /// Device key.
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// Previous width.
        /// </summary>
        public double PreWidth { get; set; }

        /// <summary>
        /// Previous height.
        /// </summary>
        public double PreHeight { get; set; }
    }
}
