using System;

namespace SoltaRix.EventHandlers.ToolBar
{
    /// <summary>
    /// The magnifier scale changed.
    /// </summary>
    public class VideoMagnifierScaleEventArg : EventArgs
    {
        public int MagnifierScale { get; set; }
    }
}
