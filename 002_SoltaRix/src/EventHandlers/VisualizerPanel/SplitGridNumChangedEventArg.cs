using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The split-screen grid changed.
    /// </summary>
    public class SplitGridNumChangedEventArg : EventArgs
    {
        public bool IsOpen { get; set; }

        /// <summary>
        /// 1: top and bottom; 2: left and right; otherwise a square grid of Num.
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Number of cells.
        /// </summary>
        public int Num { get; set; }
    }
}
