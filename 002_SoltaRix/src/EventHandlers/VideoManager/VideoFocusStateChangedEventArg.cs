using SoltaRix.Enums;
using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// Focusing started or finished.
    /// </summary>
    public class VideoFocusStateChangedEventArg : EventArgs
    {
        public FocusStateEnum State { get; set; }

        /// <summary>
        /// Id of the view that asked to focus.
        /// </summary>
        public string FormUid { get; set; }
    }
}
