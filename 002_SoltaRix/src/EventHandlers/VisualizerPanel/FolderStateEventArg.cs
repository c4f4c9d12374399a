using System;

namespace SoltaRix.EventHandlers.VisualizerPanel
{
    /// <summary>
    /// The folder panel was shown or hidden.
    /// </summary>
    public class FolderStateEventArg : EventArgs
    {
        public bool IsShow { get; set; }
    }
}
