using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// Saves one whiteboard page as an image.
    /// </summary>
    public class SaveOneWhiteBorderEventArg : EventArgs
    {
        /// <summary>
        /// Page to save.
        /// </summary>
        public int Index { get; set; }

        public string SavePath { get; set; }
    }
}
