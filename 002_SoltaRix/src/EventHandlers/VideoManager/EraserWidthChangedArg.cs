using System;

namespace SoltaRix.EventHandlers.VideoManager
{
    /// <summary>
    /// The eraser width changed.
    /// </summary>
    public class EraserWidthChangedArg : EventArgs
    {
        public double EraserWidth { get; set; }
    }
}
