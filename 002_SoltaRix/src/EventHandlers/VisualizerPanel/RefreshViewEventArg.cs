using SoltaRix.Models.VideoManager;
using System;
using System.Windows.Media;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// A device drew a new frame.
    /// </summary>
    public class RefreshViewEventArg : EventArgs
    {
        /// <summary>
        /// Device key.
        /// </summary>
        public int Key { get; set; }

        public DeviceTypeEnum DeviceType { get; set; }

        /// <summary>
        /// The frame.
        /// </summary>
        public ImageSource ImageFrame { get; set; }

        /// <summary>
        /// Frame width.
        /// </summary>
        public int ViewWidth { get; set; }

        /// <summary>
        /// Frame height.
        /// </summary>
        public int ViewHeight { get; set; }
    }
}
