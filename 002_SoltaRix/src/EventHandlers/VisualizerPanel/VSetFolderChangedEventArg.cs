using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The visualizer save folder changed.
    /// </summary>
    public class VSetFolderChangedEventArg : EventArgs
    {
        public string FolderPath { get; set; }
    }
}
